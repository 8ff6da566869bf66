// Stand-in for the Supersonic (ironSource) rewarded-video SDK: Supersonic.Agent, SupersonicEvents,
// SupersonicError, SupersonicPlacement. A rewarded video is always available; showing it plays it
// through and its callbacks arrive at the next frame: opened, started, ended, rewarded, closed.
using System;
using StandIns;

public class Supersonic
{
	static readonly Supersonic agent = new Supersonic();

	public static Supersonic Agent
	{
		get { return agent; }
	}

	public void start()
	{
		Console.WriteLine("[Supersonic] started");
	}

	public void initRewardedVideo(string appKey, string userId)
	{
		// appKey is ignored in this stub, while the Supersonic SDK uses it to identify the app.
		Console.WriteLine("[Supersonic] rewarded video initialised for user " + userId);
		ServiceCallbacks.Post(() =>
		{
			SupersonicEvents.RewardedVideoInitSuccess();
			SupersonicEvents.VideoAvailabilityChanged(true);
		});
	}

	/// <summary>
	/// onPause and onResume are empty in this stub. In the Supersonic SDK, these calls pass the
	/// app's pause and resume on to the SDK.
	/// </summary>
	public void onPause()
	{
	}

	public void onResume()
	{
	}

	public bool isRewardedVideoAvailable()
	{
		return true;
	}

	public void showRewardedVideo()
	{
		Console.WriteLine("[Supersonic] rewarded video shown");
		ServiceCallbacks.Post(() =>
		{
			SupersonicEvents.RewardedVideoAdOpened();
			SupersonicEvents.VideoStart();
			SupersonicEvents.VideoEnd();
			Console.WriteLine("[Supersonic] rewarded video watched: rewarded");
			SupersonicEvents.RewardedVideoAdRewarded(new SupersonicPlacement("DefaultRewardedVideo"));
			SupersonicEvents.RewardedVideoAdClosed();
		});
	}
}

public static class SupersonicEvents
{
	public static event Action onRewardedVideoInitSuccessEvent;
	public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onVideoAvailabilityChangedEvent;
	public static event Action onVideoStartEvent;
	public static event Action onVideoEndEvent;

	internal static void RewardedVideoInitSuccess() { if (onRewardedVideoInitSuccessEvent != null) onRewardedVideoInitSuccessEvent(); }
	internal static void RewardedVideoAdOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
	internal static void RewardedVideoAdRewarded(SupersonicPlacement placement) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement); }
	internal static void RewardedVideoAdClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
	internal static void VideoAvailabilityChanged(bool available) { if (onVideoAvailabilityChangedEvent != null) onVideoAvailabilityChangedEvent(available); }
	internal static void VideoStart() { if (onVideoStartEvent != null) onVideoStartEvent(); }
	internal static void VideoEnd() { if (onVideoEndEvent != null) onVideoEndEvent(); }
}

/// <summary>Why the SDK failed (the stand-in never fails).</summary>
public class SupersonicError
{
}

/// <summary>The placement a reward was earned at.</summary>
public class SupersonicPlacement
{
	public string placementName;

	public SupersonicPlacement(string placementName)
	{
		this.placementName = placementName;
	}
}
