// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform). Activate makes it Unity's
// Social platform. It is the local platform of the Social stand-in: a local user who signs in
// (callback true); scores and achievement progress answer true and are kept in memory; the panels
// print that they opened.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		PlayGamesPlatform() : base("PlayGames")
		{
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}
	}
}
