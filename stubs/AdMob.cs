// Stand-in for the Google Mobile Ads (AdMob) interstitial: no ad network is reached; showing one
// writes it out.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        readonly string adUnitId;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void Show() { Debug.Log("AdMob: interstitial " + adUnitId + " shown"); }
    }
}
