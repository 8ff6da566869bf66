/*
 * Drives Google Mobile Ads for one interstitial and one smart banner at the bottom of the screen.
 * InitializeManager creates both, wires their load handlers and starts loading them. It must be
 * called before any other method, because the ad objects it creates start out null. Interstitial
 * load and close results go out through OnFUInterstitialLoaded and OnFUInterstitialClosed. Banner
 * load results are only stored in isBannerLoaded, which IsBannerAdReady returns.
 */
using UnityEngine;

public class FUAdMobManager : FUAdNetworkBase
{
	private static FUAdMobManager _instance;

	public static FUAdMobManager Instance {
		get {
			if (_instance == null)
				_instance = new FUAdMobManager ();
			return _instance;
		}
	} 

	GoogleMobileAds.Api.BannerView bannerView;
	GoogleMobileAds.Api.InterstitialAd interstitial;
	/// <summary>
	/// Reflects the latest banner load event: true after a load succeeds and false after a failure.
	/// </summary>
	bool isBannerLoaded;

	public override void InitializeManager()
	{
		isBannerLoaded = false;

		interstitial = new GoogleMobileAds.Api.InterstitialAd(FUAdMobInterstitialUnitId);
		// Register for ad events.
		interstitial.AdLoaded += HandleIsInterstitialAdLoaded;
		interstitial.AdFailedToLoad += HandleIsInterstitialAdFailedToLoad;
		interstitial.AdClosed += HandleInterstitialClosed;
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());

		// Create a smart banner at the bottom of the screen.
		bannerView = new GoogleMobileAds.Api.BannerView(FUAdMobBannerUnitId, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
		// Register for ad events.
		bannerView.AdLoaded += HandleBannerAdLoaded;
		bannerView.AdFailedToLoad += HandleBannerAdFailedToLoad;
		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
		// The banner keeps loading while hidden, so it appears only once ShowBannerAd is called.
		bannerView.Hide ();
	}

	public override FUAdNetworkProvider GetProviderName()
	{
		return FUAdNetworkProvider.FUAdMob;
	}

	private GoogleMobileAds.Api.AdRequest createAdRequest()
	{
		// Builds a new request with the builder's defaults for each load, including reloads from
		// IsInterstitialReady.
		return new GoogleMobileAds.Api.AdRequest.Builder().Build();
	}

	void HandleInterstitialClosed (object sender, System.EventArgs args)
	{
		if (OnFUInterstitialClosed != null) {
			OnFUInterstitialClosed ();
		}
	}

	void HandleIsInterstitialAdLoaded (object sender, System.EventArgs args)
	{
		Debug.Log ("HandleIsInterstitialAdLoaded event received.");
		if (OnFUInterstitialLoaded != null) {
			OnFUInterstitialLoaded (true);
		}
	}

	void HandleIsInterstitialAdFailedToLoad (object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		Debug.Log ("HandleIsInterstitialAdFailedToLoad event received with message: "
			+ args.Message);
		if (OnFUInterstitialLoaded != null) {
			OnFUInterstitialLoaded (false);
		}
	}

	void HandleBannerAdLoaded (object sender, System.EventArgs args)
	{
		isBannerLoaded = true;
		Debug.Log ("HandleBannerAdLoaded event received.");
	}

	void HandleBannerAdFailedToLoad (object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		isBannerLoaded = false;
		Debug.Log ("HandleBannerAdFailedToLoad event received with message: "
			+ args.Message);
	}

	public override bool IsInterstitialReady()
	{
		// When no interstitial is loaded, this queues another load and returns false. A failed
		// ShowInterstitial therefore also triggers a reload, and the result comes later through
		// OnFUInterstitialLoaded.
		if (interstitial.IsLoaded()) {
			return true;
		} else {
			interstitial.LoadAd(createAdRequest());
			return false;
		}
	}

	public override bool ShowInterstitial()
	{
		if (IsInterstitialReady()) {
			interstitial.Show();
			return true;
		} else {
			return false;
		}
	}

	public override bool IsBannerAdReady()
	{
		return isBannerLoaded;
	}

	public override void ShowBannerAd()
	{
		// Does not check isBannerLoaded, so callers that need a filled banner should check
		// IsBannerAdReady first.
		bannerView.Show();
	}

	public override void HideBannerAd()
	{
		bannerView.Hide ();
	}
}
