/*
 * Handles rewarded video from two providers. Start installs a Heyzap listener that grants the
 * reward selected by the RewardVideoReward preference. The callback overloads show a Unity Ads
 * video and route its result to the stored success or failure action. OnEnable publishes the
 * component in the static instance field.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Heyzap;

public class VideoAdHandler : MonoBehaviour {

	public static VideoAdHandler instance;
	private System.Action callBack;
	private System.Action failedCallBack;

	static HZIncentivizedAd.AdDisplayListener gh;

	void OnEnable()
	{
		instance = this;
	}
	

	// Use this for initialization
	void Start () {

		HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)  {       

			
			if(adState.Equals("incentivized_result_complete")) {
				
				Debug.Log("Reward video Completed");
				
				// Code 1 adds 1000 money, and code 3 unlocks the inventory item whose ID is stored
				// in TempInventoryID. Each resets the code to 0, so a later completion grants
				// nothing until the code is set again.
				if(PlayerPrefs.GetInt("RewardVideoReward") == 1)
				{
					Main.Sington().GetUserData().money = Main.Sington().GetUserData().money + 1000;
					PlayerPrefs.SetInt("RewardVideoReward" , 0); 
					
				}
				if(PlayerPrefs.GetInt("RewardVideoReward") == 3)
				{
					PlayerPrefs.SetInt("Inventory_"+ PlayerPrefs.GetInt("TempInventoryID") + "_Unlocked",1) ;
					PlayerPrefs.SetInt("RewardVideoReward" , 0); 
				}
				
				// The video was played completely without any interruptions
			}
		};
		HZIncentivizedAd.SetDisplayListener(listener);
	}

	public void ShowAdvertisement()
	{
		if (HZIncentivizedAd.IsAvailable())
			HZIncentivizedAd.Show();

		HZIncentivizedAd.Fetch();
	}

	public void ShowAdvertisement(System.Action cb)
	{
		callBack = cb;
		Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = OnVideoResult });
	}

	public void ShowAdvertisement(System.Action cb,System.Action failed)
	{
		failedCallBack = failed;
		ShowAdvertisement(cb);
	}

	void OnVideoResult(ShowResult result)
	{
		// Only Finished and Failed reach a callback, so a Skipped result calls neither action.
		if (result == ShowResult.Finished)
			OnVideoCompleted();
		else if (result == ShowResult.Failed)
			OnVideoFailed();
	}

	void OnVideoCompleted()
	{
		callBack();
	}

	void OnVideoFailed()
	{
		failedCallBack();
	}

}
