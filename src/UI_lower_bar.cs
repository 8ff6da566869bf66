using UnityEngine;

/// <summary>
/// Bar at the bottom of the HUD showing the current career goal (star power task); tapping it
/// opens the goal.
/// </summary>
public class UI_lower_bar : PYUIObjectExtended {

	public override void OnPreload()
	{
		base.OnPreload();

		Singleton<StarPowerManager>.instance.OnNewStarPowerTask += delegate(StarPower sp) {
			UpdateLabel();
		};
		Singleton<StarPowerManager>.instance.OnStarPowerComplete += delegate(StarPower sp) {
			UpdateLabel();
		};
		Singleton<ProfileManager>.instance.OnProfileLoaded += UpdateLabel;
		Localization.onLocalize += UpdateLabel;

		// The bar can preload before or after the profile has loaded.
		if (Singleton<ProfileManager>.instance.isReady)
		{
			UpdateLabel();
		}
	}

	void OnDestroy()
	{
		Localization.onLocalize -= UpdateLabel;
	}

	void UpdateLabel()
	{
		StarPower sp = Singleton<StarPowerManager>.instance.currentStarPowerTask;
		GetLabel("txt_label").SetText(sp != null && sp.requirement != null ? sp.requirement.description : string.Empty, false);
	}

	#region Buttons

	public void btn_star_power()
	{
		Singleton<PYUIController>.instance.Show<StarPowerOverlay>();
	}

	#endregion
}
