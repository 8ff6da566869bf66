/*
 * Adapts Chartboost rewarded video to FUAdNetworkBase through a lazily created singleton.
 * InitializeManager subscribes to the SDK's rewarded-video events, registers two locations and
 * caches videos for them. Cache events and load failures are forwarded as availability changes.
 * PlayVideoAd and IsVideoAdReady scan the locations in list order, and IsVideoAdReady requests
 * caching again when no location has a video. The completion flag links the complete and close
 * events, so the ended event is raised from close.
 */
using UnityEngine;
using ChartboostSDK;
using System.Collections.Generic;

public class FUChartboostManager : FUAdNetworkBase {
	private static FUChartboostManager _instance;
	/// <summary>
	/// List order matters: CheckLocationsAvailable returns the first location that has a video, so
	/// Default is tried before GameScreen.
	/// </summary>
	private List<CBLocation> locations = new List<CBLocation>();
	// Set when the video now showing is completed, read by its close.
	private bool isRewardedVideoCompleted;
	public static FUChartboostManager Instance {
		get {
			if (_instance == null) {
				_instance = new FUChartboostManager ();
			}
			return _instance;
		}
	}

	public override void InitializeManager() {
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		locations.Add (CBLocation.Default);
		locations.Add (CBLocation.GameScreen);
		// The handlers are added before caching starts, so cache results for these locations reach
		// didCacheRewardedVideo.
		CacheAllLocations ();
	}

	//chartboost override
	public override FUAdNetworkBase.FUAdNetworkProvider GetProviderName() {
		return FUAdNetworkBase.FUAdNetworkProvider.FUChartboost;
	}
	//rewarded

	void didDismissRewardedVideo(CBLocation location) {
		Macro.DebugPrint ("Chartboost didDismissRewardedVideo " + location);
	}

	void didDisplayRewardedVideo(CBLocation location) {
		Macro.DebugPrint ("Chartboost didDisplayRewardedVideo " + location);
	}

	void didCacheRewardedVideo(CBLocation location) {
		Macro.DebugPrint ("Chartboost didCacheRewardedVideo " + location);
		if (OnFUVideoAdAvailabilityChanged != null) {
			// Any single location caching a video reports availability as true, even if the other
			// location has none.
			OnFUVideoAdAvailabilityChanged (true);
		}
	}
	
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		Macro.DebugPrint("Chartboost didFailToLoadRewardedVideo " + location + " " + error.ToString());
		if (OnFUVideoAdAvailabilityChanged != null) {
			// A failure at one location reports false even though the other location may still
			// hold a cached video.
			OnFUVideoAdAvailabilityChanged (false);
		}
	}

	/// <summary>
	/// Completion is noted. OnFUVideoAdEnded comes from close below.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward) {
		Macro.DebugPrint("Chartboost didCompleteRewardedVideo");
		isRewardedVideoCompleted = true;
	}

	void didCloseRewardedVideo(CBLocation location) {
		Macro.DebugPrint("Chartboost didCloseRewardedVideo");
		// Close reports the ad as finished only when the video was completed.
		if (OnFUVideoAdEnded != null) {
			OnFUVideoAdEnded (isRewardedVideoCompleted);
		}
		// Cleared after reporting, so a later video that is closed without completing reports
		// false.
		isRewardedVideoCompleted = false;

	}


	public override bool PlayVideoAd() {
		CBLocation readyLocation = CheckLocationsAvailable ();
		if (readyLocation != null) {
			Chartboost.showRewardedVideo(readyLocation);
			return true;
		}
		return false;
	}

	void CacheAllLocations() {
		foreach (CBLocation location in locations) {
			// Only locations without a video are cached, so repeated calls do not request again
			// where a video is already held.
			if (!Chartboost.hasRewardedVideo (location)) {
				Chartboost.cacheRewardedVideo (location);
			}
		}
	}

	CBLocation CheckLocationsAvailable() {
		foreach (CBLocation location in locations) {
			if (Chartboost.hasRewardedVideo (location)) {
				return location;
			}
		}
		// Null means no location has a video, and both callers treat that as not ready.
		return null;
	}

	public override bool IsVideoAdReady() {
		CBLocation readyLocation = CheckLocationsAvailable ();
		if (readyLocation == null) {
			Debug.Log ("Chartboost is not ready");
			CacheAllLocations ();
			return false;
		} 
		Debug.Log ("Chartboost is ready");
		return true;
	}

}
