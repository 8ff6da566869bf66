// Stand-in for Flurry Analytics for Unity (namespace Analytics: IAnalytics, Flurry, LogLevel,
// UserGender). Each call prints one line with its parameters, prefixed [Flurry].
using System;
using System.Collections.Generic;
using System.Linq;

namespace Analytics
{
	public enum LogLevel
	{
		All
	}

	public enum UserGender
	{
		Unknown,
		Male,
		Female
	}

	public interface IAnalytics
	{
		void SetLogLevel(LogLevel level);
		void StartSession(string iOSApiKey, string androidApiKey);
		void LogEvent(string eventName);
		void LogEvent(string eventName, Dictionary<string, string> parameters);
		void LogError(string errorID, string message, object target);
		void LogUserID(string userID);
		void LogUserAge(int age);
		void LogUserGender(UserGender gender);
	}

	public class Flurry : IAnalytics
	{
		static Flurry instance;

		public static Flurry Instance
		{
			get
			{
				if (instance == null) instance = new Flurry();
				return instance;
			}
		}

		static void Print(string line)
		{
			Console.WriteLine("[Flurry] " + line);
		}

		public void SetLogLevel(LogLevel level)
		{
			// In this stub this only prints. In the Flurry plugin it sets how much the SDK itself
			// logs.
			Print("log level " + level);
		}

		/// <summary>The session starts with the Android key (the game is built for Android).</summary>
		public void StartSession(string iOSApiKey, string androidApiKey)
		{
			Print("session started, api key " + androidApiKey);
		}

		public void LogEvent(string eventName)
		{
			Print(eventName);
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			Print(eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
		}

		public void LogError(string errorID, string message, object target)
		{
			Print("error " + errorID + ": " + message + (target == null ? "" : " (" + target + ")"));
		}

		public void LogUserID(string userID)
		{
			Print("user id " + userID);
		}

		public void LogUserAge(int age)
		{
			Print("user age " + age);
		}

		public void LogUserGender(UserGender gender)
		{
			Print("user gender " + gender);
		}
	}
}
