/*
 * Asks the player to invite friends for a premium reward per invite, limited by a stored cap.
 * Start subscribes to the social manager's invite events and fills the labels from game values.
 * Invite either opens the invite dialog or asks for login. The finished-invite handler later pays
 * only for invites that fit under the cap and shows a reward pop-up. A cancelled or failed invite
 * just goes back.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookPopUp : MISARENPopUp {
	/// <summary>
	/// Reward per invited friend; Start overwrites this default with the stored reward value.
	/// </summary>
	public float amount = 1;
	/// <summary>
	/// Cap read in Start and compared with the running invite count stored in the game values.
	/// </summary>
	public float maxInvites;

	public UILabel labelTitle;
	public UILabel labelAmount;
	public UILabel labelDescription;
	public UILabel labelPerDay;
	
	private FUSocialManager socialManager;
	
	public override void Start()
	{
		base.Start();
		
		socialManager = FUSocialManager.Instance;
		socialManager.OnInviteFinished += OnInviteFinished;
		socialManager.OnInviteCancelled += OnInviteCancelled;
		socialManager.OnInviteFailed += OnInviteFailed;

		amount = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.FACEBOOK_REWARD);
		maxInvites = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.FACEBOOK_INVITE_CAP);
		
		labelAmount.text = "+" + amount;
        labelDescription.GetComponent<PYLabel>().SetText("Invite a Facebook friend to earn");
        labelPerDay.GetComponent<PYLabel>().SetText(string.Format("(Max {0} invites per day)", maxInvites));
	}

	void OnDestroy()
	{
		// The social manager outlives the scene: a reloaded scene's pop-up subscribes anew.
		if (socialManager != null)
		{
			socialManager.OnInviteFinished -= OnInviteFinished;
			socialManager.OnInviteCancelled -= OnInviteCancelled;
			socialManager.OnInviteFailed -= OnInviteFailed;
		}
	}
	
	public void Invite()
	{
		if (socialManager.isLoggedIn()) {
			// Prompt the user to invite friends.
			socialManager.Invite (
				"Musical tapping on a whole new level - join me in Beat Bop!",
				"Invite friends to play Beat Bop!");
		}
		else {
			// Request that the user log in.
			socialManager.Login();
		}
		
		
		// The pop-up hides at once, whichever branch ran; any outcome arrives later through the
		// subscribed event handlers.
		Singleton<PYUIController>.instance.Hide(gameObject);
		
	}
	
	private void Test()
	{
		float invites = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.FACEBOOK_INVITES);
		float newInvites = Mathf.Clamp(2, 0, Mathf.Max(0, maxInvites - invites));
		
		Singleton<PYUIController>.instance.Show<FacebookRewardPopUp>().amount = newInvites * amount;
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.FACEBOOK_INVITES, invites + newInvites);
	}
	public void OnInviteFinished(string requestID, List<string> invitedIDs)
	{
		float invites = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.FACEBOOK_INVITES);
		// Once the stored count passes the cap, the upper bound is held at 0, so nothing is paid.
		float newInvites = Mathf.Clamp(invitedIDs.Count, 0, Mathf.Max(0, maxInvites - invites));
		
		// Example: cap 5, stored count 3, 4 friends invited gives Clamp(4, 0, 2) = 2, so the
		// reward pop-up shows 2 × amount and the stored count becomes 5.
		Singleton<PYUIController>.instance.Show<FacebookRewardPopUp>().amount = newInvites * amount;
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.FACEBOOK_INVITES, invites + newInvites);
	}
	public void OnInviteCancelled()
	{
		Back();
	}
	public void OnInviteFailed(string error)
	{
		Back();
	}
	
	public void Cancel()
	{
		
		Back();
	}
	
}
