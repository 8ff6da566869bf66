/*
 * A seasonal tip whose currency type comes from its tip event's bonus type. Collecting pays the
 * bonus value in that currency. Each Reset loads the sprite named after that currency.
 */
using UnityEngine;

public class TipXmasCurrency : TipObject
{
	protected override void OnCollect() {
		base.OnCollect();

		float value = geTip.bonus.value;
		CurrencyManager.CurrencyType currencyType;
		Singleton<CurrencyManager>.instance.GetCurrencyType(geTip.bonus.type, out currencyType);

		Singleton<CurrencyManager>.instance.GainCurrency(currencyType, value, Singleton<GameAnimationController>.instance.DisplayTipPremiumAnimation(value, this));
	}

	protected override void Reset ()
	{
		base.Reset ();
		CurrencyManager.CurrencyType currencyType;
		// Reset runs from OnEnable, so geTip must already be set when the object is enabled.
		Singleton<CurrencyManager>.instance.GetCurrencyType(geTip.bonus.type, out currencyType);

		string tipSpritePath = "Graphics/XMAS/UI_christmas/" + Singleton<CurrencyManager>.instance.GetCurrencyString (currencyType);
		Sprite tipSprite = Resources.Load<Sprite> (tipSpritePath);
		this.spriteRenderer.sprite = tipSprite;
	}
}
