/*
 * Drives Unity Ads through FUAdNetworkBase as a lazily created singleton. InitializeManager
 * chooses the zone and initializes the SDK with the game id. PlayVideoAd checks that the zone is
 * ready and hands off to ShowAd, whose result callback becomes OnFUVideoAdEnded, true only for a
 * finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FUUnityAdsManager : FUAdNetworkBase
{
	private static FUUnityAdsManager _instance;
	private string zoneID;

	public static FUUnityAdsManager Instance {
		get {
			if (_instance == null) {
				_instance = new FUUnityAdsManager ();
			}
			return _instance;
		}
	}

	//ad_unity_override
	public override void InitializeManager() {
		Advertisement.debugLevel |= Advertisement.DebugLevel.INFO;

		// An empty zone id is stored as null, so later calls pass null instead of an empty string.
		if (string.IsNullOrEmpty (FUUnityAdsGameZoneID)) {
			zoneID = null;
		} else {
			zoneID = FUUnityAdsGameZoneID;
		}
		Advertisement.Initialize (FUUnityAdsGameId, false); //no test ads for now

	}
	public override FUAdNetworkBase.FUAdNetworkProvider GetProviderName() {
		return FUAdNetworkBase.FUAdNetworkProvider.FUUnityAds;
	}


	void HandleShowResult (ShowResult result)
	{
		// Skipped and Failed both report false, so listeners cannot tell them apart; only Finished
		// reports true.
		switch (result) {
		case ShowResult.Finished:
			HandleFinished ();
			break;
		case ShowResult.Skipped:
			HandleSkipped ();
			break;
		case ShowResult.Failed:
			HandleFailed ();
			break;
		}
	}

	public bool ShowAd() {
			if (Advertisement.IsReady (zoneID)) {
				Debug.Log ("Showing ad now...");
				ShowOptions options = new ShowOptions ();
				// This callback is the only path to OnFUVideoAdEnded in this class.
				options.resultCallback = HandleShowResult;
				Advertisement.Show (zoneID, options); //add ad result callback

				return true;
			}
			return false;

	}
	void HandleFinished ()
	{
		Macro.DebugPrint ("Unity HandleFinished");
		if (OnFUVideoAdEnded != null) {
			OnFUVideoAdEnded (true);
		}
	}
	void HandleSkipped ()
	{
		Macro.DebugPrint ("Unity HandleSkipped");
		if (OnFUVideoAdEnded != null) {
			OnFUVideoAdEnded (false);
		}
	}
	void HandleFailed ()
	{
		Macro.DebugPrint ("Unity HandleFailed");
		if (OnFUVideoAdEnded != null) {
			OnFUVideoAdEnded (false);
		}
	}

	//ad_unity_override
	public override bool IsVideoAdReady() {
		// Passes null rather than zoneID, so readiness here can differ from the zone that
		// PlayVideoAd checks.
		return Advertisement.IsReady (null);
	}

	public override bool PlayVideoAd() {
		// ShowAd repeats this check, so a zone that stops being ready in between still returns
		// false.
		if (Advertisement.IsReady (zoneID)) {
			Debug.Log ("Unity ads PlayVideoAd YES");
			return ShowAd ();
		} 
		Debug.Log ("Unity ads PlayVideoAd NO");
		return false;
	}


}
