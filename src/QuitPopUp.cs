/*
 * Confirmation pop-up whose quit action closes the application.
 */
using UnityEngine;

public class QuitPopUp : MISARENPopUp {
	public void quit()
	{
		Application.Quit();
	}
}
