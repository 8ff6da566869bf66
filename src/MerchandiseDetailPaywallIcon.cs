/*
 * Shows one paywall. SetItem stores the paywall and sets both the sprite and its button's normal
 * sprite to the manager's sprite name. Tapping asks the enclosing overlay to show the paywall's
 * info, and SetColor tints the sprite and the button's colors.
 */
using UnityEngine;

public class MerchandiseDetailPaywallIcon : PYUIObjectExtended {

	private UISprite sprite;
	private PYButton button;

	public MerchandisePaywall paywall { get; private set; }

	public void SetItem(MerchandisePaywall pw) {
		if (didPreload == false) {
			Preload();
		}
		// A null paywall leaves the previous paywall and sprite as they are; this is how the
		// pool's blank clones are made.
		if (pw != null) {
			paywall = pw;
			string pwSpriteName = Singleton<MerchandiseManager>.instance.GetPaywallSpriteName(pw);
			if (pwSpriteName != null) {
				if (button != null) {
					button.button.normalSprite = pwSpriteName;
				}
				if (sprite != null) {
					sprite.spriteName = pwSpriteName;
					sprite.MakePixelPerfect();
				}
			}
		}
	}

	public override void OnPreload () {
		base.OnPreload ();
		sprite = GetSprite("btn_pw");
		button = sprite.GetComponent<PYButton>();
	}

	public void btn_pw() {
		MerchandiseDetailOverlayPaywalls overlayPaywalls = gameObject.GetComponentInParent<MerchandiseDetailOverlayPaywalls>();
		if (overlayPaywalls != null) {
			overlayPaywalls.ShowInfo(this);
		}
	}

	public void SetColor(Color color) {
		if (sprite != null) {
			sprite.color = color;
		}
		if (button != null) {
			// The disabled color is set to match, so a disabled button keeps the same tint.
			button.button.defaultColor = button.disabledColor = color;
		}
	}
}
