/*
 * A click calls Press, which passes false to Macro.ButtonSetEnabled before raising OnPress, while
 * UnPress passes true, and the pressed sprite is stored as the button's disabled sprite.
 */
using UnityEngine;

public class MISARENTab : MonoBehaviour {
	
	public delegate void delegateOnPress(MISARENTab tab);
	public delegateOnPress OnPress;

	public UISprite sprite;
	public UIButton button;

	public MenuNotificationBadge badge;

	public string spriteName { set { button.normalSprite = value;} }
	public string spriteNamePressed { set { button.disabledSprite = value; } }

	private void OnClick() {
		Press();
	}

	public void Press() {

		Macro.ButtonSetEnabled(button, false);

		if(OnPress != null) { OnPress(this); }
	}

	public void UnPress() {
		
		Macro.ButtonSetEnabled(button, true);
	}
}
