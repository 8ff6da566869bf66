// Stand-in for SOOMLA Profile's SoomlaProfile (Soomla.Profile) and the social network behind it
// (Facebook sign-in, invites, stories). A local user signs in; invites finish with the invitees a
// caller set (none unless a test sets them with SetInviteesForTest); stories finish posted. The
// answers come at the next frame, as the native plugin's do; story and invite need a signed-in user.
using System;
using System.Collections.Generic;
using StandIns;

namespace Soomla.Profile
{
	public static class SoomlaProfile
	{
		static readonly HashSet<Provider> loggedIn = new HashSet<Provider>();
		static readonly List<string> invitees = new List<string>();
		static int requests;

		/// <summary>OnSoomlaProfileInitialized at the next frame.</summary>
		public static void Initialize()
		{
			Console.WriteLine("[SoomlaProfile] initialised");
			ServiceCallbacks.Post(ProfileEvents.SoomlaProfileInitialized);
		}

		public static bool IsLoggedIn(Provider provider)
		{
			return loggedIn.Contains(provider);
		}

		/// <summary>The local user signs in: OnLoginFinished with their profile at the next frame.</summary>
		public static void Login(Provider provider, string payload, Reward reward)
		{
			ServiceCallbacks.Post(() =>
			{
				loggedIn.Add(provider);
				Console.WriteLine("[SoomlaProfile] " + provider + " login finished: local user");
				ProfileEvents.LoginFinished(new UserProfile(provider, "local", "local"), false, payload);
			});
		}

		public static void Logout(Provider provider)
		{
			ServiceCallbacks.Post(() =>
			{
				loggedIn.Remove(provider);
				Console.WriteLine("[SoomlaProfile] " + provider + " logout finished");
				ProfileEvents.LogoutFinished(provider);
			});
		}

		public static void UpdateStory(Provider provider, string message, string name, string caption, string description, string link, string pictureUrl, string payload, Reward reward)
		{
			ServiceCallbacks.Post(() =>
			{
				if (!IsLoggedIn(provider))
				{
					Console.WriteLine("[SoomlaProfile] " + provider + " story failed: not logged in");
					ProfileEvents.SocialActionFailed(provider, SocialActionType.UPDATE_STORY, payload, "not logged in");
					return;
				}
				Console.WriteLine("[SoomlaProfile] " + provider + " story posted: " + message + " | " + name + " | " + caption + " | " + description + " | " + link + " | " + pictureUrl);
				ProfileEvents.SocialActionFinished(provider, SocialActionType.UPDATE_STORY, payload);
			});
		}

		/// <summary>OnInviteFinished at the next frame with the invitees set by SetInviteesForTest (none by default).</summary>
		public static void Invite(Provider provider, string inviteMessage, string dialogTitle, string payload, Reward reward)
		{
			ServiceCallbacks.Post(() =>
			{
				if (!IsLoggedIn(provider))
				{
					Console.WriteLine("[SoomlaProfile] " + provider + " invite failed: not logged in");
					ProfileEvents.InviteFailed(provider, payload, "not logged in");
					return;
				}
				requests++;
				string requestId = "request" + requests;
				List<string> invited = new List<string>(invitees);
				Console.WriteLine("[SoomlaProfile] " + provider + " invite \"" + dialogTitle + "\" (" + inviteMessage + ") finished: " + requestId + ", invited " + invited.Count + (invited.Count > 0 ? ": " + string.Join(",", invited) : ""));
				ProfileEvents.InviteFinished(provider, requestId, invited, payload);
			});
		}

		/// <summary>Test hook (the game never calls it): the friends every later invite reports invited.</summary>
		public static void SetInviteesForTest(params string[] ids)
		{
			invitees.Clear();
			invitees.AddRange(ids);
		}
	}
}
