/*
 * Tests the ad and billing layer by building components through PlayerTest, running frames and
 * clicks through Host, and counting messages written to the console with Shown. Shown counts every
 * match written since the test began, so the asserted numbers are running totals and not per-step
 * counts. Switches the SDK stores are expected to outlive a Host.Quit inside one test. The
 * PlayerTest constructor clears PlayerPrefs, so these switches never carry over into the next
 * test.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AdsTests : PlayerTest
{
    /// <summary>
    /// Counts BuySucceeded callbacks, so the billing test can tell whether BillItem reached its
    /// target.
    /// </summary>
    class Buyer : ZallalinComponent
    {
        public int bought;
        public override void BuySucceeded() { bought++; }
    }

    /// <summary>
    /// GetValue returns object, hence the cast to bool. If the field is renamed, GetField returns
    /// null and the call throws.
    /// </summary>
    static bool BannerOn(ZallalinAdMob banner)
    {
        return (bool)typeof(ZallalinAdMob).GetField("isbanneron", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(banner);
    }

    /// <summary>
    /// The Image is added inside the setup, while the object is still inactive. Chance 0 hides the
    /// ad, and chance 1 leaves the hiding to the steps.
    /// </summary>
    static houseadnew HouseAd(float chance, params int[] steps)
    {
        return Make<houseadnew>(ad =>
        {
            ad.gameObject.AddComponent<Image>();
            ad.showChangce = chance;
            ad.showCount = steps;
        });
    }

    static ZallalinAdMob Banner()
    {
        return Make<ZallalinAdMob>(banner => banner.adType = ZallalinAdMob.AdType.Banner);
    }

    [Fact]
    public void SdkStartsOnceInitialisingAdsAndBilling()
    {
        var sdk = ZallalinSDK.Instance();
        Assert.Same(sdk, ZallalinSDK.Instance());
        Assert.Equal(1, Shown("Unity Ads: initialised with " + vg_interstitial.unityAdsid));
        Assert.True(Unibiller.Initialised);
        // Unity's overloaded == reports the second SDK component as destroyed, and the first one
        // stays the instance.
        Assert.True(new GameObject().AddComponent<ZallalinSDK>() == null);
        Assert.Same(sdk, ZallalinSDK.Instance());
    }

    [Fact]
    public void AdSwitchesHoldAfterRestartAndStopEachAd()
    {
        var banner = Banner();
        var house = HouseAd(1);
        var sdk = ZallalinSDK.Instance();
        // The closes only reach existing ads once FreashZallalinComponents runs. A localScale.x of
        // 0 is how a hidden house ad shows.
        sdk.CloseAdMobeBannerAllTheTime();
        sdk.CloseHouseAdAllTheTime();
        sdk.FreashZallalinComponents();
        Assert.False(BannerOn(banner));
        Assert.Equal(0, house.transform.localScale.x);
        sdk.OpenHouseAdAllTheTime();
        sdk.FreashZallalinComponents();
        Assert.Equal(1, house.transform.localScale.x);
        sdk.CloseAdMobeInterstitialAllTheTime();
        // The new instance after the restart must still report the banner and interstitial as
        // closed and the house ad as open.
        Host.Quit();
        sdk = ZallalinSDK.Instance();
        Assert.False(sdk.isAdmobBannerOpen || sdk.isAdmobInterstitialOpen);
        Assert.True(sdk.isHouseadOpen);
        new GameObject().AddComponent<ZallalinAdMob>();
        // A freshly made banner stays off, and the ZallalinAdMob added just above shows no
        // interstitial.
        Assert.False(BannerOn(Banner()));
        Assert.Equal(0, Shown("AdMob: interstitial"));
    }

    [Fact]
    public void InterstitialComesFromThePriorityNetwork()
    {
        var demo = new GameObject().AddComponent<ZallalinDemoScene>();
        // The same ShowInterstisialAdmob call goes to AdMob for 1, Unity Ads for 2 and a house ad
        // object for 3.
        demo.change_priority(1);
        ZallalinSDK.Instance().ShowInterstisialAdmob("");
        Assert.Equal(1, Shown("AdMob: interstitial " + vg_interstitial.admobAdsid + " shown"));
        demo.change_priority(2);
        ZallalinSDK.Instance().ShowInterstisialAdmob("");
        Assert.Equal(1, Shown("Unity Ads: shows video"));
        demo.change_priority(3);
        ZallalinSDK.Instance().ShowInterstisialAdmob("");
        Assert.NotNull(Object.FindObjectOfType<houseadnew>());
        Assert.StartsWith("Priority_Ad( 1 Admob , 2 UnityAds , 3 Own Ad):3\nAdmob ID: ca-app-pub", demo.GetAdsInfos());
    }

    [Fact]
    public void AdMobInterstitialShowsOnItsStepsAndBannerTurnsOn()
    {
        // Each pass records the running total and then re-enables the object. "01112" means one
        // show after the first re-enable and another after the fourth.
        var ad = Make<ZallalinAdMob>(admob => admob.showCount = new[] { 1, 2 });
        var shows = "";
        for (int i = 0; i < 5; i++)
        {
            shows += Shown("AdMob: interstitial");
            ad.gameObject.SetActive(false);
            ad.gameObject.SetActive(true);
        }
        Assert.Equal("01112", shows);
        Assert.True(BannerOn(Banner()));
    }

    /// <summary>
    /// One frame runs so the button can choose which of its two objects is active before a test
    /// inspects them.
    /// </summary>
    static WatchAdButtonWithTwoStates WatchAdButton()
    {
        var button = Make<WatchAdButtonWithTwoStates>(b =>
        {
            b.availableObject = new GameObject();
            b.noAvailableObject = new GameObject();
            b.onNoAvailable.AddListener(b.ShowNoAdAvailableDialog);
        });
        Host.Frame();
        return button;
    }

    [Fact]
    public void RewardedButtonPlaysTheVideoThenRewards()
    {
        var button = WatchAdButton();
        int rewards = 0;
        button.OnReward.AddListener(() => rewards++);
        Assert.True(button.availableObject.activeSelf && !button.noAvailableObject.activeSelf);
        button.OnClickWatchVideo();
        Assert.Equal(1, Shown("Unity Ads: shows rewardedVideo"));
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void RewardedButtonWithNoVideoShowsTheDialog()
    {
        // An empty id leaves no video available. The PlayerTest constructor restores the id for
        // the next test.
        vg_interstitial.unityAdsid = "";
        var button = WatchAdButton();
        Assert.True(!button.availableObject.activeSelf && button.noAvailableObject.activeSelf);
        button.OnClickWatchVideo();
        Assert.Equal(1, Shown("shows: No Ad Available PLEASE CHECK YOUR INTERNET CONNECTION."));
    }

    [Fact]
    public void IncentivizedVideoGivesItsReward()
    {
        var handler = new GameObject().AddComponent<VideoAdHandler>();
        Host.Frame();
        // With kind 1, two calls leave money at 1000 and the key at 0, so the second call pays
        // nothing. Kind 3 instead unlocks the inventory id stored in TempInventoryID, here 7.
        PlayerPrefs.SetInt("RewardVideoReward", 1);
        handler.ShowAdvertisement();
        handler.ShowAdvertisement();
        Assert.Equal(1000, Main.Sington().GetUserData().money);
        Assert.Equal(0, PlayerPrefs.GetInt("RewardVideoReward"));
        PlayerPrefs.SetInt("RewardVideoReward", 3);
        PlayerPrefs.SetInt("TempInventoryID", 7);
        handler.ShowAdvertisement();
        Assert.Equal(1, PlayerPrefs.GetInt("Inventory_7_Unlocked"));
    }

    [Fact]
    public void HouseAdShowsTheServersAdAndOpensItsLink()
    {
        var ad = HouseAd(1);
        Host.Frame();
        Host.Frame();
        Assert.Equal(1, Shown("housead shows an image of 69 bytes"));
        ad.OnClick();
        Host.Frame();
        Assert.Equal(1, Shown("OpenURL: https://play.example/store/apps/details?id=com.example.advertised&s=UA-"));
    }

    [Fact]
    public void HouseAdIsHiddenByChanceStepsAndSwitch()
    {
        Assert.Equal(0, HouseAd(0).transform.localScale.x);
        // With steps {1}, the first ad is hidden and the second is shown, so the step count
        // carries across ad objects.
        Assert.Equal(0, HouseAd(1, 1).transform.localScale.x);
        Assert.Equal(1, HouseAd(1, 1).transform.localScale.x);
        // The switch hides the ad even at chance 1.
        ZallalinSDK.Instance().CloseHouseAdAllTheTime();
        Assert.Equal(0, HouseAd(1).transform.localScale.x);
    }

    [Fact]
    public void LoadAdShowsAfterItsListedScenes()
    {
        // Every built scene gets a LoadAD listing Garage. Leaving Garage shows the interstitial
        // after more than 0.4 s of frame time but within 0.6 s.
        Host.BuildScene = name => new GameObject().AddComponent<LoadAD>().loadAdSceneNames = new[] { "Garage" };
        Application.LoadLevel("Garage");
        ChangeScene.StartChange("Cover", 0);
        Host.Frame();
        Host.Frame(0.4f);
        Assert.Equal(0, Shown("AdMob: interstitial"));
        Host.Frame(0.2f);
        Assert.Equal(1, Shown("AdMob: interstitial"));
        // Coming from LevelSelect with loadName "ingame" also shows one, which brings the total to
        // 2.
        Loading.loadName = "ingame";
        Application.LoadLevel("LevelSelect");
        ChangeScene.StartChange("Cover", 0);
        Host.Frame();
        Host.Frame(1);
        Assert.Equal(2, Shown("AdMob: interstitial"));
    }

    [Fact]
    public void PurchaseReachesItsTargetOnlyWhenPaid()
    {
        var buyer = new GameObject().AddComponent<Buyer>();
        // Unibiller.answersPaid is false here, so BillItem gives no callback.
        ZallalinSDK.Instance().BillItem(buyer, "coins");
        Assert.Equal(0, buyer.bought);
        Unibiller.answersPaid = true;
        ZallalinSDK.Instance().BillItem(buyer, "coins");
        Assert.Equal(1, buyer.bought);
    }

    [Fact]
    public void DebugOverlayAfterMoreThanThirtyCornerClicks()
    {
        ZallalinSDK.Instance();
        // The thirty corner clicks before the stray click at 500 are not enough, and the assert
        // inside the loop shows the count restarting. The overlay appears only after the 31 corner
        // clicks that end the loop.
        for (int i = 0; i < 62; i++)
        {
            Assert.Equal(0, Shown("GUI text: -isloadFalse"));
            Host.Click(i == 30 ? 500 : 10, 10);
            Host.Frame();
        }
        Assert.Equal(1, Shown("GUI text: -isloadFalse"));
    }
}
