/*
 * Half a second after Start, shows an interstitial if the previous scene's name is in
 * loadAdSceneNames, and also when arriving from LevelSelect with Loading.loadName set to ingame.
 */
using UnityEngine;

public class LoadAD : MonoBehaviour {

    //声明需插入广告的场景名数组
    public string[] loadAdSceneNames;

    void Start()
    {
        this.Invoke("LoadAd", 0.5f);
    }

    void LoadAd()
    { 
        //判断需插入广告的场景
        for (int i = 0; i < loadAdSceneNames.Length; i++)
        {
            // A scene name listed twice requests the interstitial twice.
            if (ChangeScene.lastSceneName == loadAdSceneNames[i])
            {
                ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
            }
        }

		if (ChangeScene.lastSceneName == "LevelSelect" && Loading.loadName == "ingame") {
			ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
		}
    }
}
