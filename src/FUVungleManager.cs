/*
 * Connects the Vungle plugin to FUAdNetworkBase as a lazily created singleton. InitializeManager
 * initializes the plugin with per-platform ids and subscribes to the start, end, cached and viewed
 * events, each forwarded to a base event. onAdViewedEvent decides whether the view counts as
 * watched and stores the result for onAdEndedEvent, so both can raise OnFUVideoAdEnded for one ad.
 */
using UnityEngine;

public class FUVungleManager : FUAdNetworkBase {
	private static FUVungleManager _instance;
	// What onAdViewedEvent found for the ad now ending.
	private bool isAdWatched;
	public static FUVungleManager Instance {
		get {
			if (_instance == null) {
				_instance = new FUVungleManager ();
			}
			return _instance;
		}
	}

	//ad_Vungle_override
	public override void InitializeManager() {
		Vungle.init (FUVungleAndroidId, FUVungleiOSId);
		Vungle.onAdStartedEvent += onAdStartedEvent;
		Vungle.onAdEndedEvent += onAdEndedEvent;
		Vungle.onCachedAdAvailableEvent += onCachedAdAvailableEvent;
		Vungle.onAdViewedEvent += onAdViewedEvent;
	}
	public override FUAdNetworkBase.FUAdNetworkProvider GetProviderName() {
		return FUAdNetworkBase.FUAdNetworkProvider.FUVungle;
	}

	void onAdViewedEvent(double t1, double t2) {
		Macro.DebugPrint ("Vungle onAdViewedEvent");
		// Counts as watched when t1 reaches t2: for example, t1 = 30 and t2 = 30 gives true, while
		// t1 = 12 and t2 = 30 gives false.
		bool done = (t1 >= t2);
		isAdWatched = done;
		if (OnFUVideoAdEnded != null) {
			OnFUVideoAdEnded(done);
		}
	}

	void onAdStartedEvent() {
		Macro.DebugPrint ("Vungle onAdStartedEvent");
		if (OnFUVideoAdStarted != null) {
			OnFUVideoAdStarted ();
		}
	}

	void onAdEndedEvent() {
		Macro.DebugPrint ("Vungle onAdEndedEvent");
		if (OnFUVideoAdEnded != null) {
			// Reports what onAdViewedEvent found.
			OnFUVideoAdEnded (isAdWatched);
		}
		// Reset so the next ad reports false unless its own viewed event sets the flag.
		isAdWatched = false;
	}

	void onCachedAdAvailableEvent() {
		Macro.DebugPrint ("Vungle onCachedAdAvailableEvent");
		if (OnFUVideoAdAvailabilityChanged != null) {
			OnFUVideoAdAvailabilityChanged (true);
		}
	}

	//ad_Vungle_override
	public override bool IsVideoAdReady() {
		// Asks the plugin directly each time; no availability is stored here.
		return Vungle.isAdvertAvailable ();
	}

	public override bool PlayVideoAd() {
		if (Vungle.isAdvertAvailable ()) {
			Vungle.playAd(true, null,  6);
			return true;
		}
		return false;
	}

}
