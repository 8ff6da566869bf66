/*
 * Back bar shown alongside overlays. It slides between 2000 units below and its place, shows the
 * current overlay's title, and its Back hides the current overlay. isDisplayed makes repeated Show
 * or Hide calls do nothing.
 */
using UnityEngine;
using System.Collections;

public class OverlayBackPanel : PYUIObjectExtended {
	public UILabel labelTitle;
	public UIButton backButton;
	
	private bool isDisplayed;
	private MISARENOverlay currentOverlay;
	
	private float animationDuration               = 0.2f;
	
	public void Back(){
		Singleton<PYUIController>.instance.HideCurrent(Constants.UI_LAYER_OVERLAY);
	}
	
	private void Awake()
	{
		gameObject.transform.localPosition = new Vector3(0f, -2000f, 0f);
	}
	
	public void UpdateTitle(MISARENOverlay overlay = null)
	{
		// Passing null keeps the last overlay, so the title can be refreshed without naming one;
		// if none was ever set, the label is cleared.
		if(overlay != null)
			currentOverlay = overlay;
		
		if(currentOverlay != null)
			labelTitle.GetComponent<PYLabel>().SetText(currentOverlay.title);
		else labelTitle.text = string.Empty;
	}
	
	public virtual void Show()
	{
		if (isDisplayed){
			return;
		}
		isDisplayed = true;
		
		gameObject.SetActive(true);
		StopCoroutines();
		StartCoroutine("ShowHelper");
	}
	public virtual void Hide()
	{
		if (!isDisplayed){
			return;
		}
		isDisplayed = false;
		
		// Unlike Show, hiding leaves the object active; it only moves off-screen.
		StopCoroutines();
		StartCoroutine("HideHelper");
	}
	private void StopCoroutines(){
		StopCoroutine("ShowHelper");
		StopCoroutine("HideHelper");
	}
	public virtual IEnumerator ShowHelper()
	{
		gameObject.transform.localPosition = new Vector3(0f, -2000f, 0f);
		TweenPosition.Begin(gameObject, animationDuration, Vector3.zero).method = UITweener.Method.EaseInOut;
		

		yield return null;
	}
	public virtual IEnumerator HideHelper()
	{
		TweenPosition.Begin(gameObject, animationDuration, new Vector3(0f, -2000f, 0f)).method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(animationDuration);
		
		yield return null;
	}
}
