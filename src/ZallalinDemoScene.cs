/*
 * Drives a test scene for the ad, rating and more-games services. Start counts scene loads, shows
 * an interstitial in scenes whose name contains gameScenName, and logs the scene to Google
 * Analytics. Update moves a marker toward the last click and refreshes the on-screen ad settings
 * and time scale. The public methods serve as button targets that switch scenes, change the ad
 * priority, or open the rating and more-games screens.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using WelbeVel.Common;
using WelbeVel.Rateme;

public class ZallalinDemoScene : MonoBehaviour
{
    public RectTransform dot;
    public Vector3 targetPosition;
    public Text info;
    public float speed = 30.0f;
    public string coverSceneName = string.Empty;
    public string gameScenName = string.Empty;
    public InputField levelInputField;
    public Text timeScaleText;

    /// <summary>
    /// This field is static, so it survives scene loads and counts every Start of any instance
    /// during the session.
    /// </summary>
    public static int count = 0;
    void Start()
    {
        count++;
        if (dot != null)
        {
            targetPosition = dot.transform.position;
        }
        // Contains matches substrings, so with the default empty gameScenName every scene shows an
        // ad.
        if (Application.loadedLevelName.Contains(gameScenName))
        {
            ShowAd();
        }
        GoogleAnalyticsV4.instance.LogEvent("Change Scene", Application.loadedLevelName, " Count:", count);
        GoogleAnalyticsV4.instance.LogScreen(Application.loadedLevel + ":" + Application.loadedLevelName);
    }
    public void TestNullAdsID()
    {
        Advertisement.Initialize(null);
    }
    public void TestEmptyAdsID()
    {
        Advertisement.Initialize(string.Empty);
    }
    public void ShowAd()
    {
        Debug.Log("ZallalinDemoScene -> Show Ad");
        ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
    }
    void Update()
    {
        if (dot != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                targetPosition = Input.mousePosition;
            }
            // MoveTowards never overshoots the target; at speed 30 the marker covers at most 30
            // units per second.
            dot.transform.position = Vector3.MoveTowards(dot.transform.position, targetPosition, speed * Time.deltaTime);
        }
        if (info != null)
        {
            info.text = GetAdsInfos();
        }
        if(timeScaleText != null)
        {
            timeScaleText.text = TimeManager.scale.ToString();
        }
    }
    public string GetAdsInfos()
    {
        return "Priority_Ad( 1 Admob , 2 UnityAds , 3 Own Ad):" + AdsHandler.Priority_Ad
            + "\nAdmob ID: " + vg_interstitial.admobAdsid
            + "\nUnity Id " + vg_interstitial.unityAdsid;
    }
    public void change_priority(int num)
    {
        ZallalinSDK.Instance().change_priority(num);
    }
    public void LoadCoverScene()
    {
        Application.LoadLevel(coverSceneName);
    }
    public void LoadGameScene()
    {
        Application.LoadLevel(gameScenName);
    }
    public void Reload()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }
    public void TriggerComplete()
    {
        // The raw input text is passed as the level identifier, without parsing.
        RatemeLevelHandler.GetInstance().CompleteLevel(levelInputField.text);
    }
    public void ShowRateme()
    {
        Singleton<RatemeHandler>.GetInstance().ShowNow();
    }
    public void ResetShowRateme()
    {
        Singleton<RatemeHandler>.GetInstance().Reset();
    }
    public void ShowMoreGames()
    {
        Singleton<MoreGamesManager>.GetInstance().Show();
    }
    public void ShowPublishPage()
    {
        Singleton<MoreGamesManager>.GetInstance().GoToPublisherPage();
    }
    public void SetTimeScaleFreeze()
    {
        // Sets the shared TimeManager.scale that Update prints; SetTimeScaleNormal restores it to
        // 1.
        TimeManager.scale = 0;
    }
    public void SetTimeScaleNormal()
    {
        TimeManager.scale = 1;
    }
}
