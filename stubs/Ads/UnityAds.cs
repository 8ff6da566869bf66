// Stand-in for Unity Ads (UnityEngine.Advertisements): Advertisement, ShowOptions, ShowResult.
// Every zone is ready; showing an ad plays it through and its result callback gets
// ShowResult.Finished at the next frame.
using System;
using StandIns;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		[Flags]
		public enum DebugLevel
		{
			NONE = 0,
			ERROR = 1,
			WARNING = 2,
			INFO = 4,
			DEBUG = 8
		}

		public static DebugLevel debugLevel = DebugLevel.ERROR | DebugLevel.WARNING;

		public static void Initialize(string gameId, bool testMode)
		{
			Console.WriteLine("[UnityAds] initialised" + (testMode ? " (test mode)" : ""));
		}

		/// <summary>A null zone is the default zone.</summary>
		public static bool IsReady(string zoneId)
		{
			return true;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("[UnityAds] ad shown, zone " + (zoneId ?? "default"));
			ServiceCallbacks.Post(() =>
			{
				Console.WriteLine("[UnityAds] ad watched: Finished");
				if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
			});
		}
	}
}
