using UnityEngine;
using System.Collections;

public class TutorialForcedHand : MonoBehaviour
{
	public bool isShown;

	public enum TutorialForcedHandRotation
	{
		Bottom,
		Right,
		Top,
		Left
	}

	public void SetRotation(TutorialForcedHandRotation position)
	{
		// Each rotation step turns the hand by 90 degrees, starting from Bottom at 0 degrees
		transform.localEulerAngles = new Vector3(0, 0, (int)position * 90);
	}

	protected virtual void OnShow()
	{
		
	}
	protected virtual void OnHide()
	{
		
	}

	void Start()
	{
		// Starts hidden unless Show came first, so Show must be called to display it.
		gameObject.SetActive(isShown);
	}
	
	public void Show()
	{
		if (!isShown)
		{
			isShown = true;
			gameObject.SetActive(true);
			
			OnShow();
		}
	}
	
	public void Hide()
	{
		// Requires the object to be active, so a hand deactivated elsewhere keeps isShown true.
		if (isShown && gameObject.activeSelf)
		{
			isShown = false;
			gameObject.SetActive(false);
			
			OnHide();
		}
	}

	IEnumerator HideHelper()
	{
		float dt = .3f;
		
		yield return new WaitForSeconds(dt);
		
		gameObject.SetActive(false);
	}
}
