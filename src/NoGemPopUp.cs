/*
 * Shortage pop-up: setting amount formats it into the label, Accept closes, and GoToStore closes
 * and then opens the gem purchase tab.
 */
using UnityEngine;

public class NoGemPopUp : MISARENPopUp {
	public UILabel labelAmount;
	
	private double _amount;
	public double amount
	{
		get{
			return _amount;
		}
		set{
			_amount = value;
			
			labelAmount.text = Macro.PriceString(_amount, 1);
		}
	}
	
	public void Accept()
	{
		Back();
	}
	public void GoToStore()
	{
		Back();
		Singleton<PYUIController>.instance.Get<UI_pull_up>().tab_shop_gem_purchase();
	}
}
