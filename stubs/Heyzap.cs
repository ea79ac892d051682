// Stand-in for the Heyzap SDK's incentivized video: a fetch makes a video available, and showing
// it writes it out and tells the display listener that it completed.
using UnityEngine;

namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static bool IsAvailable() { return available; }

        public static void Fetch()
        {
            available = true;
            Debug.Log("Heyzap: incentivized video fetched");
        }

        public static void Show()
        {
            available = false;
            Debug.Log("Heyzap: incentivized video played");
            listener?.Invoke("incentivized_result_complete", "");
        }
    }
}
