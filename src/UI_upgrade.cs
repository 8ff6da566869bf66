using UnityEngine;

/// <summary>
/// Upgrades page of the pull-up: the lesson level panel with its level-up button, and one button per
/// group of item types (band, PA system, background). A group opens the item selection at its
/// first type.
/// </summary>
public class UI_upgrade : UI_overlay_pull_up {

	#region Buttons

	public void UpgradeLesson()
	{
		Singleton<LessonManager>.instance.Upgrade();
	}

	public void btn_band()
	{
		ShowGroup("BAND");
	}

	public void btn_pa_system()
	{
		ShowGroup("PA_SYSTEM");
	}

	public void btn_background()
	{
		ShowGroup("BACKGROUND");
	}

	#endregion

	void ShowGroup(string groupName)
	{
		foreach (PlayerItemTypeGroup group in Singleton<PlayerItemManager>.instance.TypeGroups)
		{
			if (group.name == groupName)
			{
				Singleton<PYUIController>.instance.Show<UI_upgrade_selection>().SetType(group.types[0]);
				return;
			}
		}
	}
}
