/*
 * Language picker overlay. On preload it clones a template button once per known language into a
 * four-column grid, records each clone by code, and places a selector beside the chosen one.
 * Showing it reselects the current localization language, and picking a button logs the choice and
 * switches the localization language.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingsLanguageOverlay : MISARENOverlay
{
	public Dictionary<string, SettingsLanguageButton> languageButtons;

	public GameObject selector;

	public GameObject languageButton;

	[SerializeField]
	string _selectedLanguage;

	bool isReady = false;
	Vector3 offset = new Vector3 (-5, 5, 0);

	public string selectedLanguage
	{

		set {
			SettingsLanguageButton b = null;
			// Unknown codes are ignored, leaving both the selector and the stored language
			// unchanged.
			if (languageButtons.TryGetValue (value, out b)) {
				if (this.isReady == false) {
					this.selector.transform.localPosition = b.transform.localPosition + this.offset;
				}
				else {
					this.selector.transform.localPosition = b.transform.localPosition + this.offset;
				}
				
				_selectedLanguage = value;
			}

		}

		get {
			return _selectedLanguage;
		}
	
	}

	public override void OnPreload ()
	{
		languageButtons = new Dictionary<string, SettingsLanguageButton> ();
		// The template is active only while cloning, so the copies start active; it is hidden
		// again after the loop.
		languageButton.SetActive (true);

		string[] languages = Localization.knownLanguages;
		for (int index = 0; index < languages.Length; index++) {
			string language = languages[index];
			var button = Instantiate <GameObject> (languageButton);
			button.transform.SetParent (languageButton.transform.parent, false);
			int col = index % 4;
			int row = index / 4;
			// Grid cell from index: e.g. index 5 gives col 1, row 1, so position (-162, 150).
			button.transform.localPosition = new Vector3 (-495 + col * 333, 530 - row * 380, 0);
			button.GetComponent<UIButton> ().normalSprite = "btn_" + language;
			button.GetComponent<SettingsLanguageButton> ().language = language;
			languageButtons[language] = button.GetComponent<SettingsLanguageButton>();
		}
			
		languageButton.SetActive (false);
		selectedLanguage = "en";
		isReady = true;
		base.OnPreload ();
	}

	public override void OnShow ()
	{
		base.OnShow ();
		if (isReady) {
			selectedLanguage = Localization.language;
		}

	}

	public void OnLanguageSelected (SettingsLanguageButton button)
	{
		
		selectedLanguage = button.language;

		MISARENAnalyticManager.Instance.LogButtonLanuageEvent(selectedLanguage);

		Localization.language = selectedLanguage;
		
	}
}
