/*
 * On enable, decides whether to show an AdMob ad. The enable must first pass a random roll against
 * showChangce and then a show schedule saved in PlayerPrefs. If it does, the component either
 * marks its banner as on, when ZallalinSDK has banners enabled, or asks ZallalinSDK for an
 * interstitial. FreashData brings the banner flag back in line with the SDK switch.
 */
using UnityEngine;

public class ZallalinAdMob : ZallalinComponent
{
    public string AdMobId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    public enum AdType
    {
        Banner          ,
        Interstitial    ,
    }
    public AdType adType = AdType.Interstitial;
    public TextAnchor bannerType = TextAnchor.UpperCenter;
    [Header("按概率出现:")]
    public float showChangce = 1;
    [Header("数据保存的key:")]
    public string saveKey = "Ad";
    [Header("按次数率出现:")]
    public int[] showCount;
    void OnEnable()
    {
        // With showChangce 1 the roll always passes; with 0.3, about seven enables in ten return
        // here.
        if (Random.Range(0, 1f) <= showChangce)
        {
        }
        else
        {
            return;
        }
        if (showCount.Length > 0)
        {
            int times = PlayerPrefs.GetInt(AdMobId + saveKey + "Timse", 0);
            int index = PlayerPrefs.GetInt(AdMobId + saveKey + "Index", 0);
            // showCount holds skip counts per stage, keyed by AdMobId plus saveKey. Tracing {2,
            // 5}: enables one and two are skipped, the third shows and moves to stage 1, and after
            // that five skips come before each show, staying on the last stage.
            if (times >= showCount[index])
            {
                PlayerPrefs.SetInt(AdMobId + saveKey + "Timse", 0);
                if (showCount.Length > index + 1)
                {
                    PlayerPrefs.SetInt(AdMobId + saveKey + "Index", index + 1);
                }
            }
            else
            {
                times++;
                PlayerPrefs.SetInt(AdMobId + saveKey + "Timse", times);
                return;
            }
        }
        Debug.Log("ShowAd");
        if (adType == AdType.Banner)
        {
            if (ZallalinSDK.Instance().isAdmobBannerOpen == true)
            {
                Debug.Log("show");
                isbanneron = true;
            }
        }
        else
        {
            ZallalinSDK.Instance().ShowInterstisialAdmob(AdMobId);
        }
    }
    void OnDestroy()
    {
        isbanneron = false;
    }
    bool isbanneron =false;
    void Update()
    {
    }

    public override void FreashData()
    { 
        if (adType == AdType.Banner)
        {
            if (ZallalinSDK.Instance().isAdmobBannerOpen == true)
            {
                if (isbanneron == false)
                {
                    isbanneron = true;
                }

            }
            else
            {
                isbanneron = false;
            }
        }
    }
}
