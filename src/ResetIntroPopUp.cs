/*
 * Popup whose single Okay action just closes it through Back.
 */
using UnityEngine;

public class ResetIntroPopUp : MISARENPopUp {

	public void Okay(){
		Back ();

	}
}
