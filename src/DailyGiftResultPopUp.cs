using UnityEngine;

/// <summary>
/// Result pop-up for a won daily gift. Assigning the gift fills its icon and texts, and accepting
/// activates the gift's bonus, if it has one, before closing.
/// </summary>
public class DailyGiftResultPopUp : MISARENPopUp {
    public UISprite icon;
    public UILabel labelBonus;
    public UIButton buttonAccept;
    public UILabel labelMultiplier;
    [SerializeField]
    private DailyGift _gift;

    public DailyGift gift {
        get { return _gift; }
        set {
            _gift = value;
            updateGift();
        }
    }

    public override void OnShow(){
		base.OnShow();
		Singleton<PYAudioController>.instance.GetSoundEffect("event_dynamics_up_7", false, 1f).Play(0f);
	}
	
	private void updateGift() {
        // Gifts without a bonus keep whatever the bonus label already showed.
        if (gift.bonus != null) {
            labelBonus.GetComponent<PYLabel>().SetText(gift.bonus.description, true);
        }
        labelMultiplier.GetComponent<PYLabel>().SetText(gift.description, true);
        icon.spriteName = gift.icon;
        icon.MakePixelPerfect();
        Macro.SetIconSize(icon, 2f);
    }

    public void OnAccept() {
        if (gift.bonus != null) {
            // A gift without a bonus is simply closed without activating anything.
            gift.bonus.Activate(1f, 1f, false);
        }
        Singleton<PYUIController>.instance.Hide(gameObject);
    }
}
