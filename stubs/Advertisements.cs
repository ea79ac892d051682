// Stand-in for the Unity Ads plug-in and its UnityAdsHelper: no ad network is reached. It takes a
// game id, is ready once it has one and "shows" an ad by writing it out and answering Finished.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized;

        public static void Initialize(string gameId)
        {
            if (string.IsNullOrEmpty(gameId))
            {
                Debug.Log("Unity Ads: refused the game id '" + gameId + "'");
                return;
            }
            initialized = true;
            Debug.Log("Unity Ads: initialised with " + gameId);
        }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions options = null)
        {
            Debug.Log("Unity Ads: shows " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

public static class UnityAdsHelper
{
    public static bool IsReady(string zone) { return UnityEngine.Advertisements.Advertisement.IsReady(zone); }
}
