// Stand-in for the Google Analytics v4 plug-in: writes events and screens out. Its object lives
// across scene loads.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics event: " + eventCategory + ", " + eventAction + "," + eventLabel + " " + value);
    }

    public void LogScreen(string title) { Debug.Log("Analytics screen: " + title); }
}
