// Plays the Unity player for the demo scene on the stand-in engine: builds what the scenes and
// prefabs would hold, loads the cover scene, then runs one typed command a line, each followed by
// a frame. Everything shown goes to standard output.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelbeVel.Common;
using WelbeVel.Rateme;

static class Program
{
    static GameObject prompt;

    static void Main()
    {
        AdsServer.Start();
        Application.bundleIdentifier = "com.example.zallalindemo";
        Host.Prefab("Unibill").AddComponent<UnibillDemo>();
        prompt = Host.Prefab("RatemePrompt");
        prompt.AddComponent<Text>();
        prompt.AddComponent<RatemePrompt>();
        Host.BuildScene = name =>
        {
            if (name == "Loading")
                new GameObject("Loading").AddComponent<Loading>();
            else
                BuildDemoScene();
        };
        Application.LoadLevel("Cover");
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + (e.InnerException ?? e).Message);
            }
            Host.Frame();
        }
        Host.Quit();
    }

    static void BuildDemoScene()
    {
        var demo = new GameObject("Demo").AddComponent<ZallalinDemoScene>();
        demo.coverSceneName = "Cover";
        demo.gameScenName = "Game";
        demo.dot = new GameObject("Dot").AddComponent<RectTransform>();
        demo.info = new GameObject("Info").AddComponent<Text>();
        demo.levelInputField = new GameObject("Level").AddComponent<InputField>();
        demo.timeScaleText = new GameObject("TimeScale").AddComponent<Text>();

        var analytics = new GameObject("Analytics");
        analytics.AddComponent<GoogleAnalyticsV4>();
        analytics.AddComponent<KeepGAv3Single>();

        var rateme = new GameObject("Rateme");
        var handler = rateme.AddComponent<RatemeHandler>();
        var levels = rateme.AddComponent<RatemeLevelHandler>();
        handler.ProductName = "Zallalin Demo";
        handler.ShowAgainTime = 1;
        handler.ShowRateButton = handler.ShowNeverButton = handler.ShowMaybeButton = true;
        handler.TimeTables.Add(new RatemeTimeTable { Name = "Game", ShowAfterCount = 3 });
        handler.Prefab = prompt;
        handler.OnShow.AddListener(levels.OnShowRateMe);

        new GameObject("MoreGames").AddComponent<MoreGamesManager>().publisher = "Example Studio";

        var shop = new GameObject("Shop").AddComponent<Shop>();
        var watchAd = new GameObject("WatchAd").AddComponent<WatchAdButtonWithTwoStates>();
        watchAd.availableObject = new GameObject("VideoAvailable");
        watchAd.noAvailableObject = new GameObject("NoVideo");
        watchAd.onNoAvailable.AddListener(watchAd.ShowNoAdAvailableDialog);
        watchAd.OnReward.AddListener(() => shop.GetVideoRew(100));

        var houseAd = new GameObject("HouseAd");
        houseAd.AddComponent<Image>();
        houseAd.AddComponent<houseadnew>();
        new GameObject("Banner").AddComponent<ZallalinAdMob>().adType = ZallalinAdMob.AdType.Banner;
        new GameObject("Interstitial").AddComponent<ZallalinAdMob>();
        new GameObject("TwitterButton").AddComponent<TwitterButton>();
        new GameObject("LoadAD").AddComponent<LoadAD>().loadAdSceneNames = new[] { "Garage" };
    }

    static void Run(string[] words)
    {
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "frames":
                for (int i = int.Parse(words[1]); i > 1; i--)
                    Host.Frame();
                return;
            case "wait":
                Host.Frame(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "click":
                Host.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                return;
            case "type":
                Named(words[1]).OfType<InputField>().First().text = string.Join(" ", words.Skip(2));
                return;
            case "release":
                foreach (var handler in Named(words[1]).OfType<IPointerUpHandler>())
                    handler.OnPointerUp(new PointerEventData());
                return;
            case "show":
                foreach (var component in Named(words[1]))
                    foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(f => !f.IsAssembly))
                    {
                        object value = field.GetValue(component);
                        if (value is System.Collections.IEnumerable list && !(value is string))
                            value = "[" + string.Join(", ", list.Cast<object>()) + "]";
                        Console.WriteLine(component.GetType().Name + "." + field.Name + " = " + value);
                    }
                return;
        }
        // A UI button: the public method on each of the object's components (or a class's static one).
        var targets = Named(words[0]).Select(c => (c.GetType(), (object)c)).ToList();
        var type = typeof(ZallalinSDK).Assembly.GetType(words[0]);
        if (targets.Count == 0 && type != null)
            targets.Add((type, null));
        bool called = false;
        foreach (var (targetType, target) in targets)
        {
            var method = targetType.GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2);
            if (method == null)
                continue;
            var args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            var result = method.Invoke(target, args);
            if (result != null)
                Console.WriteLine(result);
            called = true;
        }
        if (!called)
            Console.WriteLine("? no object or method for: " + string.Join(" ", words));
    }

    static Component[] Named(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Component>().Where(c => c.name == name || c.name == name + "(Clone)").ToArray();
    }
}
