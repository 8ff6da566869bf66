using UnityEngine;

/// <summary>
/// Offers the minigame that is ready. Play builds it behind the transition.
/// </summary>
public class MinigameEntryPopUp : MinigameBasePopUp
{
	protected override void UpdateData() {
		base.UpdateData();

		MGItem data = Singleton<MGController>.instance.minigameData;
		if (data != null) {
			SetIcon(data.iconEntry);
		}
	}

	public void Play() {
		Back();
		Singleton<MGController>.instance.CreateMinigame();
	}
}
