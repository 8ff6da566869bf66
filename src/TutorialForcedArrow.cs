/*
 * Hand whose Flip mirrors it vertically: a y scale of 1 for up, -1 for down.
 */
using UnityEngine;

public class TutorialForcedArrow : TutorialForcedHand 
{
	public void Flip(bool isUp)
	{
		transform.localScale = new Vector3(1, isUp ? 1: -1, 1);
	}
}
