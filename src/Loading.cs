using UnityEngine;

public class Loading : MonoBehaviour
{
    public static string loadName;

    public static void LoadScene(string sceneName, string loadingSceneName)
    {
        loadName = sceneName;
        Application.LoadLevel(loadingSceneName);
    }

    void Start()
    {
        Application.LoadLevel(loadName);
    }
}
