// Stand-in for SOOMLA Profile's ProfileEvents (Soomla.Profile): the events the game listens to.
// SoomlaProfile raises them.
using System;
using System.Collections.Generic;

namespace Soomla.Profile
{
	public static class ProfileEvents
	{
		public static event Action OnSoomlaProfileInitialized;
		/// <summary>
		/// OnLoginFailed, OnLogoutFailed and OnSocialActionCancelled have no raiser in this stub,
		/// so they never fire. SOOMLA Profile raises them when a login or logout fails or a social
		/// action is cancelled.
		/// </summary>
		public static event Action<UserProfile, bool, string> OnLoginFinished;
		public static event Action<Provider, string, string> OnLoginFailed;
		public static event Action<Provider> OnLogoutFinished;
		public static event Action<Provider, string> OnLogoutFailed;
		public static event Action<Provider, string, List<string>, string> OnInviteFinished;
		public static event Action<Provider, string> OnInviteCancelled;
		public static event Action<Provider, string, string> OnInviteFailed;
		public static event Action<Provider, SocialActionType, string> OnSocialActionFinished;
		public static event Action<Provider, SocialActionType, string> OnSocialActionCancelled;
		public static event Action<Provider, SocialActionType, string, string> OnSocialActionFailed;

		internal static void SoomlaProfileInitialized()
		{
			if (OnSoomlaProfileInitialized != null) OnSoomlaProfileInitialized();
		}

		internal static void LoginFinished(UserProfile userProfile, bool autoLogin, string payload)
		{
			if (OnLoginFinished != null) OnLoginFinished(userProfile, autoLogin, payload);
		}

		internal static void LogoutFinished(Provider provider)
		{
			if (OnLogoutFinished != null) OnLogoutFinished(provider);
		}

		internal static void InviteFinished(Provider provider, string requestId, List<string> invitedIds, string payload)
		{
			if (OnInviteFinished != null) OnInviteFinished(provider, requestId, invitedIds, payload);
		}

		internal static void InviteCancelled(Provider provider, string payload)
		{
			if (OnInviteCancelled != null) OnInviteCancelled(provider, payload);
		}

		internal static void InviteFailed(Provider provider, string payload, string error)
		{
			if (OnInviteFailed != null) OnInviteFailed(provider, payload, error);
		}

		internal static void SocialActionFinished(Provider provider, SocialActionType type, string payload)
		{
			if (OnSocialActionFinished != null) OnSocialActionFinished(provider, type, payload);
		}

		internal static void SocialActionFailed(Provider provider, SocialActionType type, string payload, string error)
		{
			if (OnSocialActionFailed != null) OnSocialActionFailed(provider, type, payload, error);
		}
	}
}
