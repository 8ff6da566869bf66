/*
 * Wraps the AdColony SDK for rewarded video in one zone and passes its events on through the
 * shared delegates of the base class. InitializeManager configures the SDK with the app version,
 * app ID and single zone ID, then subscribes the handlers below. It must run before PlayVideoAd or
 * IsVideoAdReady, which query that same zone. The handlers log each event, and some also invoke a
 * base delegate when one is set.
 */
using UnityEngine;

public class FUAdColonyManager : FUAdNetworkBase
{
	private static FUAdColonyManager _instance;

	/// <summary>
	/// Created on first read and then reused, so callers that go through Instance share one set of
	/// delegate fields.
	/// </summary>
	public static FUAdColonyManager Instance {
		get {
			if (_instance == null)
				_instance = new FUAdColonyManager ();
			return _instance;
		}
	} 

	public override void InitializeManager()
	{
		AdColony.Configure(
			FUAdColonyAppVersion, // Pass in the app version (denoted by bundle's "CFBundleVersion" attribute, or android equivalent)
			FUAdColonyAppId, // Pass in the app ID
			new string[] { FUAdColonyZoneId } // Pass in all video zone IDs
			);

		// Register delegates
		AdColony.OnVideoStarted += OnVideoStarted;
		// This is the only handler that reports the end of a video to OnFUVideoAdEnded, passing
		// the SDK's success flag as isWatched.
		AdColony.OnV4VCResult += OnV4VCResult;
		AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
		AdColony.OnVideoFinished += OnVideoFinished;
		AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;
	}

	public override FUAdNetworkProvider GetProviderName()
	{
		return FUAdNetworkProvider.FUAdColony;
	}

	/// <summary>
	/// Only logs; the end of a video is reported through OnV4VCResult instead.
	/// </summary>
	void OnVideoFinished(bool ad)
	{
		Macro.DebugPrint("AdColony OnVideoFinished "+ad.ToString());
	}

	void OnVideoFinishedWithInfo (AdColonyAd ad)
	{
		Macro.DebugPrint ("AdColony OnVideoFinished "+ad.shown.ToString());
	}

	void OnVideoStarted ()
	{
		Macro.DebugPrint ("AdColony OnVideoStarted");
		if (OnFUVideoAdStarted != null) {
			OnFUVideoAdStarted ();
		}
	}

	void OnV4VCResult (bool success, string name, int amount)
	{
		Macro.DebugPrint ("AdColony OnV4VCResult "+success.ToString()+" "+name+" "+amount.ToString());
		// The delegates are public fields that start as null, and invoking a null delegate would
		// throw.
		if (OnFUVideoAdEnded != null) {
			OnFUVideoAdEnded (success);
		}
	}

	void OnAdAvailabilityChange (bool avail, string zoneId)
	{
		Macro.DebugPrint("AdColony OnAdAvailabilityChange "+avail.ToString()+" "+zoneId);
		// The zone ID is logged but not passed on, so subscribers receive only the availability
		// flag.
		if (OnFUVideoAdAvailabilityChanged != null) {
			OnFUVideoAdAvailabilityChanged (avail);
		}
	}

	public override bool PlayVideoAd()
	{
		if (IsVideoAdReady()) {
			// The outcome arrives later through OnV4VCResult, so true here means only that the
			// show was requested.
			AdColony.ShowV4VC (false, FUAdColonyZoneId);
			return true;
		} else {
			return false;
		}


	}

	public override bool IsVideoAdReady()
	{
		return AdColony.IsV4VCAvailable (FUAdColonyZoneId);
	}

}
