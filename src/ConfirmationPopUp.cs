/// <summary>
/// Shows a titled pop-up with a stored accept action that runs at most once: accept hides the
/// pop-up, then runs and clears the action, while cancel only hides it.
/// </summary>
public class ConfirmationPopUp : MISARENPopUp {

	private System.Action onAccept;

	public void SetAction(string text,System.Action onAccept) {
		if (didPreload == false) {
			Preload();
		}

		GetLabel("LabelTitle").SetText(text);
		this.onAccept = onAccept;
	}

	public void ButtonAccept() {
		HideSelf();

		if (onAccept != null) {
			onAccept();
			onAccept = null;
		}
	}

	public void ButtonCancel() {
		HideSelf();
	}
}
