// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK: GameAnalytics, GA_Progression). Each event
// prints one line with its parameters, prefixed [GameAnalytics].
using System;
using System.Globalization;

namespace GameAnalyticsSDK
{
	public static class GA_Progression
	{
		public enum GAProgressionStatus
		{
			/// <summary>
			/// This stub defines only Complete, while the GameAnalytics enum also has Undefined,
			/// Start and Fail.
			/// </summary>
			GAProgressionStatusComplete
		}
	}

	public static class GameAnalytics
	{
		static void Print(string line)
		{
			Console.WriteLine("[GameAnalytics] " + line);
		}

		public static void NewProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01, int score)
		{
			Print("progression " + progressionStatus + " " + progression01 + " score=" + score);
		}

		public static void NewProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
		{
			Print("progression " + progressionStatus + " " + progression01 + ":" + progression02 + " score=" + score);
		}

		public static void NewDesignEvent(string eventName)
		{
			Print("design " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Print("design " + eventName + " value=" + eventValue.ToString(CultureInfo.InvariantCulture));
		}

		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			Print("business " + itemType + ":" + itemId + " amount=" + amount + " " + currency + " cart=" + cartType);
		}
	}
}
