// Stand-in for the Vungle SDK: Vungle. An ad is always available; init answers
// onCachedAdAvailableEvent at the next frame; playing an ad plays it through (a 30-second video
// viewed to its end) and its callbacks arrive at the next frame: started, viewed, ended.
using System;
using StandIns;

public static class Vungle
{
	const double VideoLength = 30;

	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action onCachedAdAvailableEvent;
	public static event Action<double, double> onAdViewedEvent;

	public static void init(string androidAppId, string iosAppId)
	{
		Console.WriteLine("[Vungle] initialised");
		ServiceCallbacks.Post(() =>
		{
			if (onCachedAdAvailableEvent != null) onCachedAdAvailableEvent();
		});
	}

	public static bool isAdvertAvailable()
	{
		return true;
	}

	public static void playAd(bool incentivized, string user, int orientation)
	{
		Console.WriteLine("[Vungle] ad shown" + (incentivized ? " (incentivized)" : ""));
		ServiceCallbacks.Post(() =>
		{
			if (onAdStartedEvent != null) onAdStartedEvent();
			Console.WriteLine("[Vungle] ad watched to its end");
			if (onAdViewedEvent != null) onAdViewedEvent(VideoLength, VideoLength);
			if (onAdEndedEvent != null) onAdEndedEvent();
		});
	}
}
