// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): BannerView, InterstitialAd, AdRequest,
// AdSize, AdPosition, AdFailedToLoadEventArgs. A load succeeds (AdLoaded at the next frame); a banner
// is shown or hidden; an interstitial shows once and closes (AdClosed at the next frame), then must be
// loaded again.
using System;
using StandIns;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize("smart banner");

		readonly string name;

		AdSize(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class AdRequest
	{
		AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdSize size;
		readonly AdPosition position;
		bool loaded;
		bool shown = true;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			// In this stub the ad unit id is stored but never read, and LoadAd ignores its
			// request. The Google Mobile Ads SDK fetches ads for that unit using that request.
			this.adUnitId = adUnitId;
			size = adSize;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			ServiceCallbacks.Post(() =>
			{
				loaded = true;
				Console.WriteLine("[AdMob] banner loaded (" + size + ", " + position + ")" + (shown ? ", shown" : ""));
				if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
			});
		}

		public void Show()
		{
			shown = true;
			Console.WriteLine("[AdMob] banner shown" + (loaded ? "" : " (not loaded yet)"));
		}

		public void Hide()
		{
			shown = false;
			Console.WriteLine("[AdMob] banner hidden");
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			ServiceCallbacks.Post(() =>
			{
				loaded = true;
				Console.WriteLine("[AdMob] interstitial loaded");
				if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("[AdMob] interstitial shown");
			ServiceCallbacks.Post(() =>
			{
				Console.WriteLine("[AdMob] interstitial closed");
				if (AdClosed != null) AdClosed(this, EventArgs.Empty);
			});
		}
	}
}
