/*
 * Tests the rate-me prompt, level counting, shop navigation, link buttons, time scale and the demo
 * scene. It does this by installing a Host.BuildScene builder that fills every scene
 * Application.LoadLevel opens. RatemeScenes gives each scene a new demo plus rate-me handler
 * objects, and clones the prompt prefab on demand. Tests then count RatemePrompt objects or
 * console messages. The demo field is reassigned on each build, so tests always act on the current
 * scene's copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelbeVel.Common;
using WelbeVel.Rateme;
using Xunit;
using Object = UnityEngine.Object;

public class SceneTests : PlayerTest
{
    ZallalinDemoScene demo;

    // Every scene holds the demo and the rate-me object; the prompt is a prefab.
    void RatemeScenes(float showAgainTime)
    {
        // This identifier appears in the market link that the Rate test checks.
        Application.bundleIdentifier = "com.example.demo";
        var prompt = Host.Prefab("Prompt");
        prompt.AddComponent<Text>();
        prompt.AddComponent<RatemePrompt>();
        Host.BuildScene = name =>
        {
            demo = Demo();
            var rateme = new GameObject("Rateme");
            var handler = rateme.AddComponent<RatemeHandler>();
            var levels = rateme.AddComponent<RatemeLevelHandler>();
            handler.ProductName = "Demo";
            handler.ShowAgainTime = showAgainTime;
            handler.ShowRateButton = handler.ShowMaybeButton = true;
            // The prompt is due on the third load of Game.
            handler.TimeTables.Add(new RatemeTimeTable { Name = "Game", ShowAfterCount = 3 });
            handler.Prefab = prompt;
            handler.OnShow.AddListener(levels.OnShowRateMe);
        };
        Application.LoadLevel("Cover");
        Host.Frame();
    }

    /// <summary>
    /// Loads Game the given number of times, runs one frame, then counts the live prompts.
    /// </summary>
    int LoadGameShowsPrompt(int loads)
    {
        for (int i = 0; i < loads; i++)
            Application.LoadLevel("Game");
        Host.Frame();
        return Object.FindObjectsOfType<RatemePrompt>().Length;
    }

    [Fact]
    public void RatemeShowsOnTheCountedLoadAndWaitsGameTimeAcrossARestart()
    {
        RatemeScenes(1);
        Assert.Equal(0, LoadGameShowsPrompt(2));
        Assert.Equal(1, LoadGameShowsPrompt(1));
        Assert.Equal(1, Shown("Prompt(Clone) shows: Rate Demo? [Rate] [Later]"));
        // Many scene loads still leave exactly one handler.
        Assert.Single(Object.FindObjectsOfType<RatemeHandler>());
        Object.FindObjectOfType<RatemePrompt>().Later();
        // The waits of 1800, 900 and 900 seconds add up to 3600. The prompt returns only after the
        // last wait, so time played before each Quit is carried over.
        Host.Frame(1800);
        Assert.Equal(0, LoadGameShowsPrompt(3));
        Host.Quit();
        RatemeScenes(1);
        Host.Frame(900);
        Host.Quit();
        RatemeScenes(1);
        Host.Frame(900);
        Assert.Equal(1, LoadGameShowsPrompt(3));
    }

    [Fact]
    public void RatemeNeverAndRateDisableItForGood()
    {
        RatemeScenes(0);
        demo.ShowRateme();
        Host.Frame();
        // Never removes the handler, and after the restart three loads still show nothing.
        // ResetShowRateme allows a show again, and Rate then disables the prompt in the same way.
        Object.FindObjectOfType<RatemePrompt>().Never();
        Assert.Empty(Object.FindObjectsOfType<RatemeHandler>());
        Host.Quit();
        RatemeScenes(0);
        Assert.Equal(0, LoadGameShowsPrompt(3));
        Application.LoadLevel("Cover");
        demo.ResetShowRateme();
        demo.ShowRateme();
        Host.Frame();
        Object.FindObjectOfType<RatemePrompt>().Rate();
        Assert.Equal(1, Shown("OpenURL: market://details?id=com.example.demo"));
        Assert.Equal(0, LoadGameShowsPrompt(3));
    }

    [Fact]
    public void CompletedLevelsCountOnceAndSetShowAgainTime()
    {
        RatemeScenes(5);
        var levels = RatemeLevelHandler.GetInstance();
        // Completing "1" twice records it only once.
        foreach (var id in new[] { "1", "1", "2" })
        {
            demo.levelInputField.text = id;
            demo.TriggerComplete();
        }
        Assert.Equal(new[] { "1", "2" }, levels.nowLevelIds);
        Assert.Equal(5, RatemeHandler.Instance.ShowAgainTime);
        levels.CompleteLevel("3");
        Assert.Equal(0, RatemeHandler.Instance.ShowAgainTime);
        demo.ShowRateme();
        levels.CompleteLevel("4");
        Assert.Equal(5, RatemeHandler.Instance.ShowAgainTime);
        Host.Quit();
        // After Quit, the prefs hold the ids joined by commas and a show count of 0. The -1
        // default would show that the key is missing.
        Assert.Equal("1,2,3,4", PlayerPrefs.GetString(RatemeLevelHandler.preLevelPrefsKey));
        Assert.Equal(0, PlayerPrefs.GetInt(RatemeLevelHandler.nowShowRatemeCountPrefsKey, -1));
        levels.Reset();
        Assert.False(PlayerPrefs.HasKey(RatemeLevelHandler.nowLevelPrefsKey));
        var list = new List<string> { "x" };
        // The empty round trip clears "x", so String2List replaces the list contents rather than
        // appending to them.
        levels.String2List(ref list, levels.List2String(new List<string>()));
        Assert.Empty(list);
        levels.String2List(ref list, levels.List2String(new List<string> { "a", "b" }));
        Assert.Equal(new[] { "a", "b" }, list);
    }

    [Fact]
    public void ShopRewardsAndGoesBackThroughLoadingFromTheGarage()
    {
        // GetVideoRew(50) adds 50 money and plays the Buy sound.
        new GameObject().AddComponent<Shop>().GetVideoRew(50);
        Assert.Equal(50, Main.Sington().GetUserData().money);
        Assert.Equal(1, Shown("Sound: Buy"));
        Host.BuildScene = name =>
        {
            // Only the Loading scene gets a Loading component, while every scene gets a Shop.
            if (name == "Loading")
                new GameObject().AddComponent<Loading>();
            new GameObject().AddComponent<Shop>();
        };
        Application.LoadLevel("Garage");
        ChangeScene.StartChange("Shop", 0);
        // Back from a shop opened from Garage goes through Loading and reaches Garage one frame
        // later. With lastSceneName set to Cover, Back goes straight to Cover.
        Object.FindObjectOfType<Shop>().Back();
        Assert.Equal("Loading", Application.loadedLevelName);
        Host.Frame();
        Assert.Equal("Garage", Application.loadedLevelName);
        ChangeScene.StartChange("Shop", 0);
        ChangeScene.lastSceneName = "Cover";
        Object.FindObjectOfType<Shop>().Back();
        Assert.Equal("Cover", Application.loadedLevelName);
    }

    [Fact]
    public void TwitterButtonOpensThePageOnRelease()
    {
        new GameObject().AddComponent<TwitterButton>().OnPointerUp(new PointerEventData());
        Assert.Equal(1, Shown("OpenURL: https://twitter.com/"));
    }

    [Fact]
    public void MoreGamesOpensTheStorePages()
    {
        new GameObject().AddComponent<MoreGamesManager>().publisher = "Studio";
        var demo = new GameObject().AddComponent<ZallalinDemoScene>();
        demo.ShowMoreGames();
        demo.ShowPublishPage();
        Assert.Equal(1, Shown("OpenURL: market://search?q=pub:Studio"));
        Assert.Equal(1, Shown("OpenURL: market://dev?id=Studio"));
    }

    [Fact]
    public void TimeScaleFreezesGameTime()
    {
        var demo = Demo();
        // While frozen, Time.time does not advance across a frame.
        demo.SetTimeScaleFreeze();
        Host.Frame();
        float frozen = Time.time;
        Host.Frame();
        Assert.Equal(frozen, Time.time);
        Assert.Equal("0", demo.timeScaleText.text);
        demo.SetTimeScaleNormal();
        Host.Frame();
        Assert.Equal("1", demo.timeScaleText.text);
        Assert.True(Time.time > frozen);
    }

    [Fact]
    public void DemoSceneLogsShowsAdChangesSceneAndMovesTheDot()
    {
        Host.BuildScene = name => demo = Demo();
        Application.LoadLevel("Game");
        Host.Frame();
        Assert.Equal(1, Shown("Analytics event: Change Scene, Game"));
        Assert.Equal(1, Shown("Analytics screen: "));
        Assert.Equal(1, Shown("AdMob: interstitial"));
        demo.LoadCoverScene();
        Assert.Equal("Cover", Application.loadedLevelName);
        demo.Reload();
        demo.LoadGameScene();
        Assert.Equal("Game", Application.loadedLevelName);
        Host.Click(100, 0);
        Host.Frame();
        // A click at x 100 moves the dot by speed times deltaTime in one frame, compared to 3
        // decimal places.
        Assert.Equal(demo.speed * Time.deltaTime, demo.dot.position.x, 3);
        // Null and empty ids are each refused, which gives two messages.
        demo.TestNullAdsID();
        demo.TestEmptyAdsID();
        Assert.Equal(2, Shown("Unity Ads: refused"));
    }

    [Fact]
    public void NewAnalyticsObjectReplacesTheOlder()
    {
        // Each scene adds a GoogleAnalyticsV4 with KeepGAv3Single. After the next load the first
        // one is destroyed and a single one remains.
        Host.BuildScene = name => new GameObject().AddComponent<GoogleAnalyticsV4>().gameObject.AddComponent<KeepGAv3Single>();
        Application.LoadLevel("Cover");
        var first = GoogleAnalyticsV4.instance;
        Application.LoadLevel("Game");
        Host.Frame();
        Assert.True(first == null);
        Assert.Single(Object.FindObjectsOfType<GoogleAnalyticsV4>());
    }
}
