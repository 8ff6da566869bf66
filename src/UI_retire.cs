using UnityEngine;

/// <summary>
/// Encore page of the pull-up: the encore points held, those an encore would give now, the box
/// points fly into, and the retire button. Retiring asks for confirmation once the lesson level reaches the encore level; before
/// that the button explains encores.
/// </summary>
public class UI_retire : UI_overlay_pull_up {

	public override void OnPreload()
	{
		base.OnPreload();

		Singleton<CurrencyManager>.instance.OnCurrencyChanged += delegate(CurrencyManager.CurrencyType type, double difference) {
			if (type == CurrencyManager.CurrencyType.RESET)
			{
				UpdateLabels();
			}
		};
	}

	public override void OnShow()
	{
		base.OnShow();
		UpdateLabels();
		Singleton<MenuNotificationManager>.instance.ClearNotifications(MenuNotificationManager.MenuNotificationType.Retire);
	}

	void UpdateLabels()
	{
		GetLabel("txt_ep").SetText(Macro.PriceString(Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.RESET)), false);
		GetLabel("txt_reward").SetText(Macro.PriceString(Singleton<ResetManager>.instance.encorePoints), false);
	}

	#region Buttons

	public void btn_retire()
	{
		if (Singleton<LessonManager>.instance.lessonLevel >= Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.RESET_LEVEL))
		{
			Singleton<PYUIController>.instance.Show<ResetPopUp>();
		}
		else
		{
			Singleton<PYUIController>.instance.Show<ResetIntroPopUp>();
		}
	}

	#endregion
}
