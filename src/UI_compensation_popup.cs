/*
 * Shows a one-off gift of gems and encore points, with the amounts taken from game values, and
 * grants it when OK is pressed. OnShow reads the amounts into the fields, so btn_ok relies on
 * OnShow having run first.
 */
using UnityEngine;

/// <summary>
/// One-off apology gift of gems and encore points. IS_COMPENSATION_GIVEN keeps it from being
/// granted twice.
/// </summary>
public class UI_compensation_popup : MISARENPopUp {

	private float gems;
	private float ep;

	public override void OnShow() {
		base.OnShow();

		gems = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.COMPENSATION_GEMS);
		ep = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.COMPENSATION_EP);

		GetLabel("txt_title").SetText("COMPENSATION_TITLE", true);
		// Once the gift has been taken, the same popup shows the COMPENSATION_GIVEN text instead,
		// and a press on OK then only closes it.
		GetLabel("txt_description").SetText(isGiven ? "COMPENSATION_GIVEN" : "COMPENSATION_DESC", true);
		GetLabel("txt_gems").SetText("+" + Macro.PriceString(gems, 0), false);
		GetLabel("txt_ep").SetText("+" + Macro.PriceString(ep, 0), false);
	}

	private bool isGiven {
		get {
			return Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.IS_COMPENSATION_GIVEN) > 0;
		}
	}

	#region Buttons

	public void btn_ok() {
		HideSelf();
		if (isGiven) {
			return;
		}
		// Marked before granting, so the gift cannot be taken twice.
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.IS_COMPENSATION_GIVEN, 1);

		// A zero amount skips both the grant and its animation, and each animation gets its
		// label's position.
		if (gems > 0) {
			Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.PREMIUM, gems,
				Singleton<GameAnimationController>.instance.DisplayPremiumAnimation(gems, GetLabel("txt_gems").transform.position));
		}
		if (ep > 0) {
			Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.RESET, ep,
				Singleton<GameAnimationController>.instance.DisplayCurrencyAnimation(CurrencyManager.CurrencyType.RESET, ep, GetLabel("txt_ep").transform.position));
		}
	}

	#endregion

}
