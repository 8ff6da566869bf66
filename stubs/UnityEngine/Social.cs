// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms: ISocialPlatform,
// ILocalUser, Local). Social hands each call to the active platform (Social.Active), which a plugin
// such as Google Play Games replaces. The default, Local, has a local user who signs in (callback true);
// reported scores and achievement progress answer true and are kept in memory; the leaderboard and
// achievement panels print that they opened.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get
			{
				if (active == null) active = new Local();
				return active;
			}
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>A platform kept on this machine: the local user signs in, reports are kept in memory.</summary>
	public class Local : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			readonly Local platform;
			bool signedIn;

			public LocalUser(Local platform)
			{
				this.platform = platform;
			}

			public bool authenticated { get { return signedIn; } }

			public void Authenticate(Action<bool> callback)
			{
				signedIn = true;
				Console.WriteLine("[" + platform.name + "] local user signed in");
				if (callback != null) callback(true);
			}
		}

		readonly string name;
		readonly LocalUser user;

		/// <summary>The last score reported to each leaderboard.</summary>
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		/// <summary>The last progress (0-100) reported for each achievement.</summary>
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public Local() : this("Social")
		{
		}

		protected Local(string name)
		{
			this.name = name;
			user = new LocalUser(this);
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			Console.WriteLine("[" + name + "] achievement " + achievementID + " progress " + progress);
			if (callback != null) callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Console.WriteLine("[" + name + "] leaderboard " + board + " score " + score);
			if (callback != null) callback(true);
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("[" + name + "] achievements panel opened");
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[" + name + "] leaderboard panel opened");
		}
	}
}
