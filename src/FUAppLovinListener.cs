using UnityEngine;

/// <summary>
/// Turns AppLovin event names into calls on the manager.
/// </summary>
public class FUAppLovinListener : MonoBehaviour {

	/// <summary>
	/// Must be assigned before any event arrives, or every branch would dereference null.
	/// </summary>
	public FUAppLovinManager 	appLovinManager;
	// Set by an early close, so that the hidden event after it reports no full view.
	bool closedEarly;

	private void onAppLovinEventReceived(string eventName)
	{
		Debug.Log("FUAppLovinListener event: "+eventName);
		// The checks use substring matching, and the first match wins, so order matters if one
		// name contains another.
		if (eventName.Contains("LOADEDINTER"))
		{
			// Ad Loaded! 
			appLovinManager.InterstitialLoaded(true);
		}
		else if (eventName.Contains("LOADINTERFAILED"))
		{
			// Ad Load Error
			appLovinManager.InterstitialLoaded(false);
		}
		else if (eventName.Contains("LOADEDREWARDED"))
		{
			// Incentivized ad loaded 
			appLovinManager.RewardVideoLoaded(true);
		}
		else if (eventName.Contains("LOADREWARDEDFAILED"))
		{
			// Incentivized ad load failed
			appLovinManager.RewardVideoLoaded(false);
		}
		else if (eventName.Contains("HIDDENINTER"))
		{
			// Interstitial ad closed.
			appLovinManager.InterstitialClosed();
		}
		else if (eventName.Contains("HIDDENREWARDED"))
		{
			// Fired when incentivized video closed
			// Load the next incentivized ad
			if (!closedEarly)
			{
				appLovinManager.RewardVideoWatched(true);
			}
			closedEarly = false;
			// Requests the next rewarded ad right after closing, so one is ready for the following
			// show.
			AppLovin.LoadRewardedInterstitial();
		}
		else if (eventName.Contains("REWARDAPPROVED"))
		{
			// Fired when the video has finished playing
			// If this event fires, you should award the user with their reward.  
			// Remember that they might not always finish the video!  
			// Check whether or not the user watched the full video in 
			// another callback before awarding the reward.
		}
		else if (eventName.Contains("USERCLOSEDEARLY"))
		{
			// Fired when the incentivized ad was closed before the user finished watching it.
			closedEarly = true;
			appLovinManager.RewardVideoWatched(false);
		}
	}
}
