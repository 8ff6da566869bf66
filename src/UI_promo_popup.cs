using UnityEngine;

/// <summary>
/// Shows a promotion and its bonus. Accepting activates the promotion; closing skips it.
/// </summary>
public class UI_promo_popup : UI_popup_item<GameEvent> {

	protected override void UpdateItem() {
		GetLabel("txt_title").SetText(item.title, true);
		GetLabel("txt_description").SetText(item.description, true);
		GetLabel("txt_bonus").SetText(item.bonus != null ? item.bonus.description : string.Empty, true);

		UISprite icon = GetSprite("ref_icon");
		icon.spriteName = item.icon;
		icon.MakePixelPerfect();
	}

	#region Buttons

	public void btn_accept() {
		// A second tap while the pop-up closes does nothing more.
		if (!isShown) {
			return;
		}
		HideSelf();
		if (item != null) {
			item.Activate();
			LogPromoEvent(MISARENAnalyticManager.PromoAction.Accept);
		}
	}

	public void btn_skip() {
		if (!isShown) {
			return;
		}
		HideSelf();
		if (item != null) {
			item.Skip();
			LogPromoEvent(MISARENAnalyticManager.PromoAction.Skip);
		}
	}

	#endregion

	void LogPromoEvent(MISARENAnalyticManager.PromoAction action) {
		// Only promotions are logged as such; a tip shown here is logged where it opens.
		if (item.type == GameEventManager.GameEventType.GEPromotion) {
			MISARENAnalyticManager.Instance.LogPromoEvent(item.itemName, action);
		}
	}

}
