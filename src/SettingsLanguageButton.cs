/*
 * Button holding one language code; setting the code preloads if needed and shows the label keyed
 * LANGUAGE_ plus the upper-cased code.
 */
using UnityEngine;

public class SettingsLanguageButton : PYUIObjectExtended
{
	string _language;

	public UILabel label;

	public string language
	{
		set {

			_language = value;
				updateLanguage();

		}

		get {

			return _language;

		}
	}

	public void updateLanguage ()
	{
		
		if (!didPreload)
			Preload ();
		label.GetComponent<PYLabel>().SetText("LANGUAGE_" + _language.ToUpper(), true);

	}
}
