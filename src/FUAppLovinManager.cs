/*
 * Wraps the AppLovin plugin behind FUAdNetworkBase as a lazily created singleton.
 * InitializeManager starts the SDK and requests one interstitial and one rewarded ad. The public
 * result methods store whether each ad loaded and forward that to the base events. The readiness
 * and show methods read those stored flags.
 */
using UnityEngine;

public class FUAppLovinManager : FUAdNetworkBase {
	private static FUAppLovinManager _instance;
	private bool isInterstitialLoaded;
	private bool isRewordVideoLoaded;
	public static FUAppLovinManager Instance {
		get {
			if (_instance == null) {
				_instance = new FUAppLovinManager ();
			}
			return _instance;
		}
	}

	public override void InitializeManager() {
		AppLovin.SetSdkKey (FUAppLovinSDKKey);
		AppLovin.InitializeSdk ();
		Debug.Log ("AppLovin screen width " + Screen.width);
		// These same coordinates are passed again in ShowBannerAd.
		AppLovin.SetAdPosition(-10000, -50000);
		// The listener is named by a string before the loads below are requested.
		AppLovin.SetUnityAdListener ("FUAppLovinListener");
		AppLovin.PreloadInterstitial ();
		AppLovin.LoadRewardedInterstitial ();

	}

	public override FUAdNetworkBase.FUAdNetworkProvider GetProviderName ()
	{
		return FUAdNetworkBase.FUAdNetworkProvider.FUAppLovin;
	}

	//reword video
	public void RewardVideoLoaded(bool success)
	{
		// IsVideoAdReady and PlayVideoAd read this flag, so a false result keeps them refusing
		// until a later load reports success.
		isRewordVideoLoaded = success;
		if (OnFUVideoAdAvailabilityChanged != null) {
			OnFUVideoAdAvailabilityChanged (success);
		}
	}
	public void RewardVideoWatched(bool watched)
	{
		if (OnFUVideoAdEnded != null) {
			OnFUVideoAdEnded (watched);
		}

	}

	//interstitial
	public void InterstitialLoaded(bool success)
	{
		isInterstitialLoaded = success;
		if (OnFUInterstitialLoaded != null) {
			OnFUInterstitialLoaded (success);
		}
	}
	// The AppLovin plugin gameobject will call this when a current interstitial dismissed
	public void InterstitialClosed()
	{
		if (OnFUInterstitialClosed != null) {
			OnFUInterstitialClosed();
		}
	}

	public override bool PlayVideoAd() {
		if (IsVideoAdReady ()) {
			AppLovin.ShowRewardedInterstitial ();
			return true;
		}
		return false;
	}

	public override bool IsVideoAdReady() {
		// When nothing is loaded, asking for readiness also requests a load, so polling this
		// method retries. The return value is still the stored flag, so a call made right after a
		// failed load returns false.
		if (!isRewordVideoLoaded) {
			AppLovin.LoadRewardedInterstitial ();
		}
		return isRewordVideoLoaded;
	}

	public override bool IsInterstitialReady() {
		if (!isInterstitialLoaded) {
			AppLovin.PreloadInterstitial ();
		}
		return isInterstitialLoaded;
	}

	public override bool ShowInterstitial() {
		// This reads the flag directly, so unlike IsInterstitialReady it never requests a new
		// load.
		if (isInterstitialLoaded) {
			AppLovin.ShowInterstitial ();
			return true;
		}
		return false;
	}

	public override bool IsBannerAdReady() {
		// Always true, so callers never wait on a banner load.
		return true;
	}

	public override void ShowBannerAd() {
		AppLovin.ShowAd ();
		AppLovin.ShowAd(-10000,-50000);
	}

	public override void HideBannerAd() {
		AppLovin.HideAd ();
	}
}
