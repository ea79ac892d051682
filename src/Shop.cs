using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class Shop : MonoBehaviour
{
    void Start()
    {
    }

    public void Back()
    {
        // Coming from the garage passes through the loading scene; any other scene is changed to
        // directly.
        if (ChangeScene.lastSceneName == "Garage")
        {
            Loading.LoadScene(ChangeScene.lastSceneName, "Loading");
        }
        else
        {
            ChangeScene.StartChange(ChangeScene.lastSceneName, 2);
        }
    }

    void OnBuy1()
    {
    }

    void OnBuy2()
    {
    }


    void OnBuy3()
    {
    }

    void OnBuy4()
    {
    }

    void OnBuy5()
    {
    }

    void OnBuy6()
    {
    }

    public void GetVideoRew(int count)
    {
        // Adds count unchecked, then plays the purchase sound.
        Main.Sington().GetUserData().money += count;
        MasterAudio.PlaySound("Buy");
    }
}
