using UnityEngine;

public class ChangeScene
{
    public static string lastSceneName;

    public static void StartChange(string sceneName, int transition)
    {
        lastSceneName = Application.loadedLevelName;
        Application.LoadLevel(sceneName);
    }
}
