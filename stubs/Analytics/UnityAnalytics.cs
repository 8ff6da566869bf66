// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics). Each event prints one line with
// its parameters, prefixed [UnityAnalytics].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		static void Print(string line)
		{
			Console.WriteLine("[UnityAnalytics] " + line);
		}

		/// <summary>
		/// CustomEvent and Transaction return nothing in this stub. In Unity both return an
		/// AnalyticsResult.
		/// </summary>
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Print(customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}");
		}

		public static void Transaction(string productId, decimal amount, string currency)
		{
			Print("transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency);
		}
	}
}
