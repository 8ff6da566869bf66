/*
 * Shows an amount the opener assigns after showing it; Collect grants that much premium currency
 * with an animation, then closes.
 */
using UnityEngine;

public class FacebookRewardPopUp : MISARENPopUp {
	public float amount = 3;
	
	public UILabel labelAmount;
	
	public override void Start()
	{
		base.Start();
		
		labelAmount.text = amount.ToString();
	}
	
	public void Collect()
	{
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.PREMIUM, amount, 
			Singleton<GameAnimationController>.instance.DisplayPremiumAnimation(amount));
		
		Back();
	}
}
