using UnityEngine;

/// <summary>
/// Instructions shown while the transition covers the screen. The minigame starts once the player
/// is ready.
/// </summary>
public class MinigameIntroPopUp : MinigameBasePopUp
{
	protected override void UpdateData() {
		base.UpdateData();

		MGItem data = Singleton<MGController>.instance.minigameData;
		if (data != null) {
			labelDescription.GetComponent<PYLabel>().SetText(data.introduction);
			SetIcon(data.iconInstruction);
		}
	}

	public void Ready() {
		Back();
		Singleton<MGController>.instance.BeginMinigame();
	}
}
