/*
 * Pop-up showing one tutorial text; Accept closes it through Back.
 */
using UnityEngine;

public class TutorialForcedPopUp : MISARENPopUp
{
	public UILabel description;

	public void Accept()
	{
		Back();
	}

	public void ShowText(string text)
	{
		description.GetComponent<PYLabel>().SetText(text, true);
	}
}
