// Stand-in for the AdColony SDK (V4VC rewarded video): AdColony, AdColonyAd. Every configured zone
// has a video available; showing it plays it through and its callbacks arrive at the next frame:
// started, finished, V4VC result success.
using System;
using StandIns;

public static class AdColony
{
	public static event Action OnVideoStarted;
	public static event Action<bool, string, int> OnV4VCResult;
	public static event Action<bool, string> OnAdAvailabilityChange;
	public static event Action<bool> OnVideoFinished;
	public static event Action<AdColonyAd> OnVideoFinishedWithInfo;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Console.WriteLine("[AdColony] configured, zones " + string.Join(",", zoneIds));
		ServiceCallbacks.Post(() =>
		{
			foreach (string zoneId in zoneIds)
				if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zoneId);
		});
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return true;
	}

	/// <summary>The watched video earns one "reward" (the zone's virtual currency).</summary>
	public static void ShowV4VC(bool popup, string zoneId)
	{
		Console.WriteLine("[AdColony] V4VC video shown, zone " + zoneId);
		ServiceCallbacks.Post(() =>
		{
			if (OnVideoStarted != null) OnVideoStarted();
			if (OnVideoFinished != null) OnVideoFinished(true);
			if (OnVideoFinishedWithInfo != null) OnVideoFinishedWithInfo(new AdColonyAd { shown = true });
			Console.WriteLine("[AdColony] V4VC video watched: rewarded");
			if (OnV4VCResult != null) OnV4VCResult(true, "reward", 1);
		});
	}
}

/// <summary>What became of a shown ad.</summary>
public class AdColonyAd
{
	public bool shown;
}
