using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class AdsHandler
{
    public static AdsHandler Instance = new AdsHandler();

    // 1 Admob, 2 UnityAds, 3 Own Ad
    public static int Priority_Ad = 1;

    public void LoadAd()
    {
        if (Priority_Ad == 1)
        {
            new InterstitialAd(vg_interstitial.admobAdsid).Show();
        }
        else if (Priority_Ad == 2)
        {
            if (ZallalinSDK.Instance().IsDefaultUnityVideoAdReady())
            {
                Advertisement.Show("video");
            }
        }
        else if (Priority_Ad == 3)
        {
            GameObject housead = new GameObject("housead");
            housead.AddComponent<Image>();
            housead.AddComponent<houseadnew>();
        }
    }
}
