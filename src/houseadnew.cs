/*
 * Shows a downloaded house-ad banner on a UI Image. Awake starts the download and hides the image
 * until it arrives. It also shrinks the banner to zero scale when house ads are off, or when the
 * chance roll or the saved show schedule (the same scheme as ZallalinAdMob) says skip. A click
 * requests the stored click URL and opens the link the server returns.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class houseadnew : ZallalinComponent
{
    void Awake()
    {
        name = "housead";
        // The download starts before the visibility checks, so it runs even when the banner ends
        // up hidden at zero scale.
        StartCoroutine(loadbanner());
        GetComponent<Image>().color = new Color(1, 1, 1, 0);
        if (!ZallalinSDK.Instance().isHouseadOpen)
        {
            transform.localScale = Vector3.zero;
        }
        if (Random.Range(0, 1f) <= showChangce)
        {
        }
        else
        {
            transform.localScale = Vector3.zero;
            return;
        }
        if (showCount.Length > 0)
        {
            int times = PlayerPrefs.GetInt(bannerid + saveKey + "Timse", 0);
            int index = PlayerPrefs.GetInt(bannerid + saveKey + "Index", 0);
            if (times >= showCount[index])
            {
                PlayerPrefs.SetInt(bannerid + saveKey + "Timse", 0);
                if (showCount.Length > index + 1)
                {
                    PlayerPrefs.SetInt(bannerid + saveKey + "Index", index + 1);
                }
            }
            else
            {
                times++;
                PlayerPrefs.SetInt(bannerid + saveKey + "Timse", times);
                transform.localScale = Vector3.zero;
                return;
            }
        }
    }


    string bannerid = "UA-XXXXXXXX-X";
    Texture2D bannerimg;
    string bannerurl;

    [Header("按概率出现:")]
    public float showChangce = 1;

    [Header("数据保存的key:")]
    public string saveKey = "Ad";

    [Header("按次数率出现:")]
    public int[] showCount;

    public void OnClick()
    {
        StartCoroutine(makeclick());
    }

    IEnumerator loadbanner()
    {
        print(" loadhttp://ads.example/md.request.php?s=" + bannerid + "&o=YOUR_DEVICE_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        WWW www = new WWW("http://ads.example/md.request.php?s=" + bannerid + "&o=YOUR_DEVICE_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        yield return www;
        // Index 1 of the split is the click URL and index 2 is the image URL, so a response with
        // fewer than two -vg- markers throws before any image loads.
        string[] arr = www.text.Split(new string[] { "-vg-" },System.StringSplitOptions.None);
        bannerurl = arr[1];
        www = new WWW(arr[2]);
        bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);
        yield return www;
        www.LoadImageIntoTexture(bannerimg);
        GetComponent<Image>().color = new Color(1, 1, 1, 1);
        // The sprite is cut from the bottom-left 300 by 250 pixels of the downloaded texture, so
        // the image must be at least that size.
        Sprite adsprite = Sprite.Create(www.texture, new Rect(0, 0, 300, 250), new Vector2(0.5f, 0.5f));
        GetComponent<Image>().sprite = adsprite;
    }
    public override void FreashData()
    {
        // Unlike Awake, turning house ads on restores full scale even if the chance roll or the
        // schedule hid the banner.
        if (!ZallalinSDK.Instance().isHouseadOpen)
        {
            transform.localScale = Vector3.zero;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }
    IEnumerator makeclick()
    {
        // Appends givelink=1 to the stored click URL and opens whatever text the server returns.
        WWW www = new WWW(bannerurl + "&givelink=1");
        yield return www;
        Application.OpenURL(www.text);
    }
    void OnDestroy()
    {
        print("bye ads");
    }
}
