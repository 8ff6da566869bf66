using UnityEngine;

/// <summary>
/// Common base of the minigame pop-ups. Every show refills title, description and icon from the
/// minigame that MGController holds.
/// </summary>
public class MinigameBasePopUp : MISARENPopUp
{
	public UILabel labelTitle;
	public UILabel labelDescription;
	public UISprite icon;

	public override void OnShow() {
		base.OnShow();

		UpdateData();
	}

	protected virtual void UpdateData() {
		MGItem data = Singleton<MGController>.instance.minigameData;
		if (data == null) {
			return;
		}

		labelTitle.GetComponent<PYLabel>().SetText(data.title);
		labelDescription.GetComponent<PYLabel>().SetText(data.description);
		SetIcon(data.icon);
	}

	protected void SetIcon(string spriteName) {
		icon.spriteName = spriteName;
		icon.MakePixelPerfect();
	}
}
