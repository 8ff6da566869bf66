/*
 * Popup that closes itself on Accept, then runs the optional callback.
 */
using UnityEngine;

public class VideoNoOffersPopUp : MISARENPopUp
{
	public System.Action callback;


	public void Accept ()
	{
		Back ();
		if (callback != null)
			callback ();
	}
}
