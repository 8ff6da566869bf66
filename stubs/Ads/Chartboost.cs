// Stand-in for the Chartboost SDK pieces the game uses beyond its own src/ChartboostSDK/CBTypes.cs:
// Chartboost (rewarded video), CBLocation, CBImpressionError. Every location has a rewarded video
// available; caching answers didCacheRewardedVideo at the next frame; showing plays the video through
// and its callbacks arrive at the next frame: displayed, completed, dismissed, closed.
using System;
using StandIns;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didDisplayRewardedVideo;

		public static bool hasRewardedVideo(CBLocation location)
		{
			return true;
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			ServiceCallbacks.Post(() =>
			{
				if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
			});
		}

		/// <summary>The completed video earns one reward.</summary>
		public static void showRewardedVideo(CBLocation location)
		{
			Console.WriteLine("[Chartboost] rewarded video shown at " + location);
			ServiceCallbacks.Post(() =>
			{
				if (didDisplayRewardedVideo != null) didDisplayRewardedVideo(location);
				Console.WriteLine("[Chartboost] rewarded video watched: rewarded");
				if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
				if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
				if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
			});
		}
	}

	/// <summary>A named place in the game where an ad shows.</summary>
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		public static readonly CBLocation GameScreen = new CBLocation("Game Screen");

		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>Why an ad failed to load (the stand-in never fails).</summary>
	public enum CBImpressionError
	{
		Internal = 0,
		NoAdFound = 6
	}
}
