/*
 * Polls the SDK each frame for whether a rewarded video is ready and shows either the available or
 * the unavailable object to match. A click starts the ad through the SDK when ready, or raises
 * onNoAvailable otherwise. OnUnityVideoAdCompleted raises OnReward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WatchAdButtonWithTwoStates : ZallalinComponent
{
	public bool adStateFlag;
	public bool preAdStateFalg = true;
	public GameObject availableObject;
	public GameObject noAvailableObject;


	public WatchAdButton onNoAvailable = new WatchAdButton();
	public WatchAdButton OnReward = new WatchAdButton();

	void Awake()
	{
		SetAdState ();
	}

	void Update()
	{
		adStateFlag = ZallalinSDK.Instance ().IsRewardUnityVideoAdReady ();
		// SetAdState copies adStateFlag into preAdStateFalg, so the objects are toggled once for
		// each change in readiness and not on every frame.
		if (preAdStateFalg != adStateFlag)
						SetAdState ();
	}

	[ContextMenu("SetAdState")]
	public void SetAdState()
	{
		if (availableObject != null) 
		{
			availableObject.gameObject.SetActive (adStateFlag);
		}
		
		if (noAvailableObject != null) 
		{
			noAvailableObject.gameObject.SetActive (!adStateFlag);
		}

		preAdStateFalg = adStateFlag;
	}
    

    public void OnClickWatchVideo()
    {
       
		
        if (adStateFlag)
        {


            ZallalinSDK.Instance().WatchRewardUnityVideoAd(this);
        }
        else
        {
            if (onNoAvailable != null)
            {
                onNoAvailable.Invoke();
            }
        }
		
    }

    public void ShowNoAdAvailableDialog()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "No Ad Available PLEASE CHECK YOUR INTERNET CONNECTION.", "", true, "");
    }

    public override void OnUnityVideoAdCompleted()
    {

		if(OnReward!=null)
			OnReward.Invoke();
    }

	[System.Serializable]
	public class WatchAdButton: UnityEvent{}

}
