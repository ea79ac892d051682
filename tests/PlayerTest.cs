using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh player (the engine's state is static) with empty PlayerPrefs, and reads
// what the stand-ins write out as the screen.
public abstract class PlayerTest
{
    static readonly string unityAdsid = vg_interstitial.unityAdsid;
    readonly StringWriter screen = new StringWriter();

    static PlayerTest()
    {
        AdsServer.Start();
        Host.Prefab("Unibill").AddComponent<UnibillDemo>();
    }

    protected PlayerTest()
    {
        Host.Quit();
        PlayerPrefs.DeleteAll();
        Host.BuildScene = null;
        AdsHandler.Priority_Ad = 1;
        vg_interstitial.unityAdsid = unityAdsid;
        Unibiller.answersPaid = false;
        Console.SetOut(screen);
    }

    protected int Shown(string text)
    {
        return Regex.Matches(screen.ToString(), Regex.Escape(text)).Count;
    }

    // Made inactive, so that its fields are set before Awake, as a scene sets them in Unity.
    protected static T Make<T>(Action<T> setup) where T : Component
    {
        var go = new GameObject();
        go.SetActive(false);
        var component = go.AddComponent<T>();
        setup(component);
        go.SetActive(true);
        return component;
    }

    protected static void Load(string scene, Action build)
    {
        Host.BuildScene = name => build();
        Application.LoadLevel(scene);
    }

    // The demo scene's own object, with the analytics object its Start logs to.
    protected static ZallalinDemoScene Demo()
    {
        new GameObject("Analytics").AddComponent<GoogleAnalyticsV4>();
        var demo = new GameObject("Demo").AddComponent<ZallalinDemoScene>();
        demo.coverSceneName = "Cover";
        demo.gameScenName = "Game";
        demo.dot = new GameObject("Dot").AddComponent<RectTransform>();
        demo.levelInputField = new GameObject("Level").AddComponent<InputField>();
        demo.timeScaleText = new GameObject("TimeScale").AddComponent<Text>();
        return demo;
    }
}
