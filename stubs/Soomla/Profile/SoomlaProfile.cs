// Stand-in for SOOMLA Profile's SoomlaProfile (Soomla.Profile) and the social network behind it
// (Facebook sign-in, invites, stories). A local user signs in; an invite opens the friend picker,
// which waits for the player's answer (the host's typed command: the friends picked, or cancel);
// stories finish posted. The answers come at the next frame, as the native plugin's do; story and
// invite need a signed-in user.
using System;
using System.Collections.Generic;
using StandIns;

namespace Soomla.Profile
{
	public static class SoomlaProfile
	{
		static readonly HashSet<Provider> loggedIn = new HashSet<Provider>();
		static int requests;

		// the open invite dialog: its provider and payload, until the player answers
		static Provider inviteProvider;
		static string invitePayload;
		static bool inviteOpen;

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

		/// <summary>At the next frame the friend picker opens, waiting for AnswerInvite.</summary>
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
				inviteProvider = provider;
				invitePayload = payload;
				inviteOpen = true;
				Console.WriteLine("[SoomlaProfile] " + provider + " invite \"" + dialogTitle + "\" (" + inviteMessage + "): the friend picker is open");
			});
		}

		/// <summary>
		/// The player's answer to the open friend picker (false when none is open): the friends
		/// picked finish the invite, null cancels it; the event comes at the next frame.
		/// </summary>
		public static bool AnswerInvite(IList<string> friends)
		{
			if (!inviteOpen) return false;
			inviteOpen = false;
			Provider provider = inviteProvider;
			string payload = invitePayload;
			List<string> invited = friends != null ? new List<string>(friends) : null;
			ServiceCallbacks.Post(() =>
			{
				if (invited == null)
				{
					Console.WriteLine("[SoomlaProfile] " + provider + " invite cancelled");
					ProfileEvents.InviteCancelled(provider, payload);
					return;
				}
				requests++;
				string requestId = "request" + requests;
				Console.WriteLine("[SoomlaProfile] " + provider + " invite finished: " + requestId + ", invited " + invited.Count + (invited.Count > 0 ? ": " + string.Join(",", invited) : ""));
				ProfileEvents.InviteFinished(provider, requestId, invited, payload);
			});
			return true;
		}
	}
}
