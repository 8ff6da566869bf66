/*
 * Offers premium currency for liking a social page. Start reads the reward from the game values
 * and shows it. Like marks the reward claimed, pays it, hides the pop-up and opens the page;
 * Cancel counts the decline and closes.
 */
using UnityEngine;

public class FacebookLikePopUp : MISARENPopUp {
	public UILabel labelTitle;
	public UILabel labelAmount;
	public UILabel labelDescription;

	private float amount = 30;
	
	public override void Start()
	{
		base.Start();
		
		amount = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.FACEBOOK_LIKE_REWARD);
		
		labelAmount.text = "+" + amount;
	}
	
	public void Like()
	{
		// The claimed flag is stored before the payout and before the page is opened, whether or
		// not the page is ever reached.
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.IS_FACEBOOK_CLAIMED, 1);
		
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.PREMIUM, amount, 
			Singleton<GameAnimationController>.instance.DisplayPremiumAnimation(amount));
		
		Singleton<PYUIController>.instance.Hide(gameObject);
		
		FUSingleton<FUUtilityManager>.instance.OpenFacebookLike(Constants.FACEBOOK_PAGE);
	}
	
	public void Cancel()
	{
		Singleton<GameValueManager>.instance.AddValue(GameValueManager.GameValueType.FACEBOOK_LIKE_TIMES_CANCELLED, 1);
		Back();
	}
}
