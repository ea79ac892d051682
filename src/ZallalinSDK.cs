/*
 * Acts as a persistent hub for ads, billing and analytics, reached through Instance(), which
 * creates a holder object on first use. The first Awake keeps its object across scenes, starts
 * Unity Ads, loads the saved ad switches, hooks purchase completion and makes sure a Unibill
 * object exists. Later copies destroy themselves. Purchases and reward videos store the requesting
 * ZallalinComponent in messTarget and notify it on success. The Open and Close methods persist the
 * ad switches, and FreashZallalinComponents pushes the changes out to components.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ZallalinSDK : MonoBehaviour
{
    static ZallalinSDK instance = null;

	private ZallalinComponent messTarget;
	private string messInfo;

    private static bool _instanceFound = false;

    void Awake()
    {
        // Any later copy destroys its own GameObject at once, so the first registered instance
        // stays the only one.
        if (instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            InitAd();

            InitGoogleAnalytics();

            InitBill();

            CheckRequireItems();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Hidden debug switch: more than 30 consecutive clicks in the bottom-left 100 by 100 pixel
        // corner turn on the OnGUI overlay. A click anywhere else resets the count, but once the
        // overlay is on it stays on.
        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.x < 100 && Input.mousePosition.y < 100)
            {
                showDebugTime += 1;
                if (showDebugTime > 30)
                {
                    showDebug = true;
                }
            }
            else
            {
                showDebugTime = 0;
            }
        }
    }

    void OnFocusChanged(bool focus)
    {
    }


    void InitGoogleAnalytics()
    {
    }

    void InitBill()
    {
        // The purchased id is ignored, and each completed purchase is reported to the target that
        // BillItem stored last.
        Unibiller.onPurchaseCompleted += id => OnBuy();
    }

    public void BillItem(ZallalinComponent target,string id)
    {
        messTarget = target;
        Unibiller.initiatePurchase(id, "");
    }

    public void OnBuy()
    {
        // Only live components are searched, so a target destroyed since the request is not
        // called, and a null target matches nothing.
        ZallalinComponent[] all = GameObject.FindObjectsOfType<ZallalinComponent>();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] == messTarget)
            {
                messTarget.BuySucceeded();
            }
        }
    }

    public bool IsDefaultUnityVideoAdReady()
    {
        InitUnityVideoAd();
        return UnityAdsHelper.IsReady("video");
    }

    public bool IsRewardUnityVideoAdReady()
    {
        InitUnityVideoAd();
        return UnityAdsHelper.IsReady("rewardedVideo");
    }

    public void WatchRewardUnityVideoAd(ZallalinComponent target)
    {
        messTarget = target;
        InitUnityVideoAd();
        VideoAdHandler.instance.ShowAdvertisement(WatchRewardUnityVideoAdComplete);
    }

    void InitUnityVideoAd()
    {
        if (VideoAdHandler.instance == null)
        {
            try
            {

                // AddComponent runs OnEnable immediately, which also sets VideoAdHandler.instance.
                // The handler is then parented under this persistent object.
                VideoAdHandler.instance = new GameObject("VideoAdHandler").AddComponent<VideoAdHandler>();
                DontDestroyOnLoad(VideoAdHandler.instance.gameObject);
                VideoAdHandler.instance.transform.parent = transform;
            }
            catch
            {
                Debug.Log("InitUnityVideoAd : Error");
            }
        }
    }

    public void WatchRewardUnityVideoAdComplete()
    {
        ZallalinComponent[] all = GameObject.FindObjectsOfType<ZallalinComponent>();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] == messTarget)
            {
                messTarget.OnUnityVideoAdCompleted();
            }
        }
    }

    public void CheckRequireItems()
    {
        // Instantiates the Unibill resource only when billing is not initialised and no
        // UnibillDemo is present, which avoids a second copy.
        if (!Unibiller.Initialised && FindObjectOfType<UnibillDemo>() == null)
        {
            Instantiate(Resources.Load("Unibill"));
        }
    }


    public void change_priority(int num)
    {
        AdsHandler.Priority_Ad = num;
    }

    void InitAd()
    {
        Advertisement.Initialize(vg_interstitial.unityAdsid);
        // Missing preference keys default to 1, so on a fresh install all three ad kinds start
        // enabled.
        isAdmobBannerOpen = PlayerPrefs.GetInt("IsZallalinSDKBannerOpen", 1) == 1;
        isAdmobInterstitialOpen = PlayerPrefs.GetInt("IsZallalinSDKInterstitialOpen", 1) == 1;
        isHouseadOpen = PlayerPrefs.GetInt("IsZallalinSDKHouseAdOpen", 1) == 1;
    }

    void OnReceiveAdInterstitial()
    {
    }

    void OnFailedToReceiveAdInterstitial(string err)
    {
    }

    void OnDismissScreenInterstitial()
    {
    }

    bool isloadInterstitialSucceed = false;
    string InterstitialAdID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

    string info = string.Empty;

    int showDebugTime = 0;
    bool showDebug = false;
    void OnGUI()
    {
        if (showDebug)
        {
            GUI.TextArea(new Rect(10, 10, 200, 200), info + "-isload" + isloadInterstitialSucceed.ToString());
        }
    }
    public bool isAdmobBannerOpen = true;
    public bool isAdmobInterstitialOpen = true;
    public bool isHouseadOpen = true;
    /// <summary>
    /// Each Open and Close pair writes the preference that InitAd reads and updates the live flag;
    /// components pick up the change on their next FreashData.
    /// </summary>
    public void CloseAdMobeBannerAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKBannerOpen", 0);
        isAdmobBannerOpen = false;
    }
    public void OpenAdMobeBannerAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKBannerOpen", 1);
        isAdmobBannerOpen = true;
    }
    public void CloseAdMobeInterstitialAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKInterstitialOpen", 0);
        isAdmobInterstitialOpen = false;
    }
    public void OpenAdMobeInterstitialAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKInterstitialOpen", 1);
        isAdmobInterstitialOpen = true;
    }
    public void CloseHouseAdAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKHouseAdOpen", 0);
        isHouseadOpen = false;
    }
    public void OpenHouseAdAllTheTime()
    {
        PlayerPrefs.SetInt("IsZallalinSDKHouseAdOpen", 1);
        isHouseadOpen = true;
    }

    public void FreashZallalinComponents()
    {
        foreach (ZallalinComponent tc in FindObjectsOfType<ZallalinComponent>())
        {
            tc.FreashData();
        }
    }
    public void ShowInterstisialAdmob(string id)
    {
        // Does nothing while the interstitial switch is closed; otherwise it hands off to
        // AdsHandler.Instance.LoadAd.
        if (isAdmobInterstitialOpen == true)
        {
            Debug.Log("Calling ad");
            AdsHandler.Instance.LoadAd();
        }
    }
    public static ZallalinSDK Instance()
    {
        if (instance == null)
        {
            // AddComponent runs Awake at once, which registers the instance and marks the holder
            // persistent before it is renamed.
            GameObject container = new GameObject();
            container.AddComponent<ZallalinSDK>();
            instance = container.GetComponent<ZallalinSDK>();
            instance.name = "ZallalinSDK";
            return instance;
        }
        else
        {
            return instance;
        }

    }
}
