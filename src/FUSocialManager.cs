using UnityEngine;
using System.Collections.Generic;
using Soomla.Profile;

/// <summary>
/// Lazily created singleton that wraps SOOMLA Profile for Facebook and re-raises its events as
/// plain actions with fewer arguments.
/// </summary>
public class FUSocialManager
{
	static FUSocialManager _instance;

	public System.Action OnSocialManagerInitialized;
	public System.Action OnLoginFinished;
	public System.Action<string> OnLoginFailed;
	public System.Action OnLogoutFinished;
	public System.Action<string> OnLogoutFailed;
	public System.Action OnPostFinished;
	public System.Action OnPostCancelled;
	public System.Action<string> OnPostFailed;
	public System.Action<string, List<string>> OnInviteFinished;
	public System.Action OnInviteCancelled;
	public System.Action<string> OnInviteFailed;

	/// <summary>
	/// Constructor for the social manager.
	/// </summary>
	FUSocialManager()
	{
		// Runs once, on the first access to Instance, because the constructor is private.
		SoomlaProfile.Initialize();

		// These subscriptions are never removed, so the handlers stay attached for as long as the
		// static instance lives.
		ProfileEvents.OnSoomlaProfileInitialized += OnThisSoomlaProfileInitialized;
		ProfileEvents.OnLoginFinished += OnThisLoginFinished;
		ProfileEvents.OnLoginFailed += OnThisLoginFailed;

		ProfileEvents.OnLogoutFinished += OnThisLogoutFinished;
		ProfileEvents.OnLogoutFailed += OnThisLogoutFailed;

		ProfileEvents.OnInviteFinished += OnThisInviteFinished;
		ProfileEvents.OnInviteCancelled += OnThisInviteCancelled;
		ProfileEvents.OnInviteFailed += OnThisInviteFailed;

		ProfileEvents.OnSocialActionFinished += OnThisSocialActionFinished;
		ProfileEvents.OnSocialActionCancelled += OnThisSocialActionCancelled;
		ProfileEvents.OnSocialActionFailed += OnThisSocialActionFailed;
	}

	/// <summary>
	/// Gets the instance of the FUSocialManager class.
	/// If it is null, it also creates a new instance of Facebook Manager.
	/// Use this to access all Facebook Manager functions.
	/// </summary>
	/// <value>The instance.</value>
	public static FUSocialManager Instance
	{
		get
		{
			// The first access creates the instance, which initializes SOOMLA Profile and
			// subscribes to its events.
			if(_instance == null)
			{
				_instance = new FUSocialManager();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Use this to login facebook.
	/// </summary>
	public void Login(){
		// An empty payload and a null reward are passed, so callbacks carry no payload and no
		// reward is given.
		SoomlaProfile.Login (Provider.FACEBOOK, string.Empty, null);
	}


	/// <summary>
	/// Logout this player from Facebook.
	/// </summary>
	public void Logout(){
		SoomlaProfile.Logout (Provider.FACEBOOK);
	}


	/// <summary>
	/// You can share updates to your feed
	/// </summary>
	public void UpdateStory(string message, string name, string caption, string description, string link, string picUrl)
	{
		// The same empty payload and null reward as Login.
		SoomlaProfile.UpdateStory(Provider.FACEBOOK, message, name, caption, description, link, picUrl, string.Empty, null);
	}

	/// <summary>
	/// You can send message to our friends, this will throw prompt for the player
	/// </summary>
	public void Invite(string message, string title){
		SoomlaProfile.Invite (Provider.FACEBOOK, message, title, string.Empty, null);
	}

	/// <summary>
	/// Check if player is logged in
	/// </summary>
	public bool isLoggedIn(){
		return SoomlaProfile.IsLoggedIn(Provider.FACEBOOK);
	}

	/// <summary>
	/// This callback is ivoked when the SOOMLA is initialized on this device.
	/// </summary>
	void OnThisSoomlaProfileInitialized () {
		// Each handler checks for listeners so that an event with none attached is dropped instead
		// of throwing.
		if (OnSocialManagerInitialized != null) {
			OnSocialManagerInitialized();
		}
	}

	/// <summary>
	/// This callback is ivoked when the user finishes the login on this device.
	/// </summary>
	void OnThisLoginFinished (UserProfile userProfile, bool autoLogin, string payload) {
		// The profile, auto-login flag and payload are dropped; listeners only learn that the
		// login finished.
		if (OnLoginFinished != null) {
			OnLoginFinished();
		}
	}

	/// <summary>
	/// This callback is ivoked when the user cancels the login on this device.
	/// </summary>
	void OnThisLoginFailed (Provider provider, string payload, string error) {
		if (OnLoginFailed != null) {
			OnLoginFailed(error);
		}
	}

	/// <summary>
	/// This callback is ivoked when the user finishes the logout on this device.
	/// </summary>
	void OnThisLogoutFinished(Provider provider){
		if (OnLogoutFinished != null) {
			OnLogoutFinished();
		}
	}

	/// <summary>
	/// This callback is ivoked when the user cancels the logout on this device.
	/// </summary>
	void OnThisLogoutFailed (Provider provider, string error) {
		if (OnLogoutFailed != null) {
			OnLogoutFailed(error);
		}
	}

	/// <summary>
	/// This callback is ivoked when the user finishes the invite on this device.
	/// </summary>
	void OnThisInviteFinished(Soomla.Profile.Provider provider, string requestId, List<string> invitedIDs, string payload) {
		if (OnInviteFinished != null) {
			// Only the request id and the invited ids are passed on; the provider and payload are
			// dropped.
			OnInviteFinished(requestId, invitedIDs);
		}
	}

	/// <summary>
	/// This callback is ivoked when the user cancels the invite on this device.
	/// </summary>
	void OnThisInviteCancelled(Provider provider, string payload) {
		if (OnInviteCancelled != null) {
			OnInviteCancelled();
		}
	}

	/// <summary>
	/// This callback is ivoked when an invite attempt failed.
	/// </summary>
	void OnThisInviteFailed(Provider provider, string payload, string error) {
		if (OnInviteFailed != null) {
			OnInviteFailed(error);
		}
	}

	/// <summary>
	/// This callback is ivoked when the user finishes the social action on this device.
	/// </summary>
	void OnThisSocialActionFinished(Provider p, SocialActionType type, string payload) {
		// Every social action type raises the post events, not only story updates.
		if (OnPostFinished != null) {
			OnPostFinished();
		}
	}

	/// <summary>
	/// This callback is ivoked when the user cancels the social action on this device.
	/// </summary>
	void OnThisSocialActionCancelled(Provider p, SocialActionType type, string payload) {
		if (OnPostCancelled != null) {
			OnPostCancelled();
		}
	}
	
	/// <summary>
	/// This callback is ivoked when the social action failed on this device.
	/// </summary>
	void OnThisSocialActionFailed(Provider p, SocialActionType type, string payload, string error) {
		if (OnPostFailed != null) {
			OnPostFailed(error);
		}
	}
}
