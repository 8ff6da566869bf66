/*
 * Abstract base for the ad network wrappers. It holds the ID constants for each network, the enum
 * of providers and the public delegate fields that subclasses invoke to report ad events. Each
 * feature method has a default that returns false or does nothing, so a subclass overrides only
 * what its network supports. Callers can treat false as both "not ready" and "not supported".
 */
using UnityEngine;

public abstract class FUAdNetworkBase
{
	// Place your app id, bundleid, and zone id here.
	protected const string FUAdColonyAppVersion = "1.0";
	protected const string FUAdColonyAppId = "YOUR_ADCOLONY_APP_ID";
	protected const string FUAdColonyZoneId = "YOUR_ADCOLONY_ZONE_ID";

	protected const string FUUnityAdsGameId = "YOUR_UNITY_ADS_GAME_ID";
	protected const string FUUnityAdsGameZoneID = "rewardedVideoZone";

	protected const string FUAdMobBannerUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
	protected const string FUAdMobInterstitialUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

	protected const string FUVungleAndroidId = "YOUR_VUNGLE_ANDROID_APP_ID";
	protected const string FUVungleiOSId = "YOUR_VUNGLE_IOS_APP_ID";

	/// <summary>
	/// Unlike the other IDs, this one is public, so code outside the subclasses can read it.
	/// </summary>
	public const string FUAppLovinSDKKey = "YOUR_APPLOVIN_SDK_KEY";

	public delegate void FUVideoAdStartedDelegate ();
	public delegate void FUVideoAdEndedDelegate (bool isWatched);
	public delegate void FUVideoAdAvailabilityChangedDelegate (bool isAvailable);
	public delegate void FUInterstitialClosedDelegate();
	public delegate void FUInterstitialLoadedDelegate(bool success);

	/// <summary>
	/// These are plain fields rather than events, so assigning with = replaces any earlier handler.
	/// Each manager instance has its own set, so handlers must be attached to the same instance
	/// that raises them.
	/// </summary>
	public FUVideoAdStartedDelegate OnFUVideoAdStarted;
	public FUVideoAdEndedDelegate OnFUVideoAdEnded;
	public FUVideoAdAvailabilityChangedDelegate OnFUVideoAdAvailabilityChanged;
	public FUInterstitialClosedDelegate OnFUInterstitialClosed;
	public FUInterstitialLoadedDelegate	OnFUInterstitialLoaded;

	public enum FUAdNetworkProvider
	{
		FUAdColony,
		FUChartboost,
		FUVungle,
		FUUnityAds,
		FUAdMob,
		FUAppLovin
	}

	public abstract FUAdNetworkProvider GetProviderName();

	public abstract void InitializeManager();

	/// <summary>
	/// Returning false means a network without video support reports "not ready", and PlayVideoAd
	/// below likewise reports that nothing was shown.
	/// </summary>
	public virtual bool IsVideoAdReady()
	{
		return false;
	}

	public virtual bool PlayVideoAd()
	{
		return false;
	}

	public virtual bool IsInterstitialReady()
	{
		return false;
	}

	public virtual bool ShowInterstitial()
	{
		return false;
	}

	public virtual bool IsBannerAdReady()
	{
		return false;
	}

	public virtual void ShowBannerAd()
	{
	}

	public virtual void HideBannerAd()
	{
	}
}
