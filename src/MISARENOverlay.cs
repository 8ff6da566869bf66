/*
 * Animates a full-screen overlay according to the overlay layer's state. When the layer is enabled
 * and holds entries, the overlay slides in or out horizontally. Otherwise it appears in place and
 * deactivates after a delay on hide. OnShow and OnHide each stop any running show or hide
 * coroutine first, so only one animation drives the object. Back hides it through the overlay
 * layer.
 */
using UnityEngine;
using System.Collections;

public class MISARENOverlay : PYUIObjectExtended {
	public string title;
	
	private Coroutine showRoutine;
	private Coroutine hideRoutine;
	
	private float animationDuration               = 0.2f;
	
	public override void OnShow()
	{
		StopCoroutines();
		
		gameObject.SetActive(true);
		
		PYUILayer layer = Singleton<PYUIController>.instance.GetLayer(Constants.UI_LAYER_OVERLAY);
		GameObject current = Singleton<PYUIController>.instance.GetCurrent(Constants.UI_LAYER_OVERLAY);
		
		if(layer.isEnabled && layer.list.Count > 0)
		{
			// isBack is true when this overlay is already the layer's current entry; it then
			// enters from +2000 (right) instead of -2000 (left).
			showRoutine = StartCoroutine(ShowHorizontal(current == gameObject));
		}
		else
		{
			showRoutine = StartCoroutine(ShowVertical());
		}
		
		base.OnShow();
	}
	
	public override void OnHide()
	{
		StopCoroutines();
		
		// Reactivated so the hide coroutine can run on it; the coroutine deactivates the object
		// when it finishes.
		gameObject.SetActive(true);
		
		PYUILayer layer = Singleton<PYUIController>.instance.GetLayer(Constants.UI_LAYER_OVERLAY);
		GameObject current = Singleton<PYUIController>.instance.GetCurrent(Constants.UI_LAYER_OVERLAY);
		
		if(layer.isEnabled && layer.list.Count > 0)
		{
			// When another overlay is current, isBack is true and this one exits toward -2000
			// (left); otherwise it exits toward +2000.
			hideRoutine = StartCoroutine(HideHorizontal(current != gameObject));
		}
		else
		{
			hideRoutine = StartCoroutine(HideVertical());
		}

		base.OnHide();
	}
	
	private void StopCoroutines()
	{
		if (showRoutine != null)
		{
			StopCoroutine(showRoutine);
		}
		if (hideRoutine != null)
		{
			StopCoroutine(hideRoutine);
		}
	}
	
	protected void RefreshWidgets()
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>()){
			widget.MarkAsChanged();
		}
	}
	
	public virtual IEnumerator ShowHorizontal(bool isBack)
	{
		gameObject.transform.localPosition = new Vector3(-2000f * (isBack ? -1 : 1), 0f, 0f);
		TweenPosition.Begin(gameObject, animationDuration, Vector3.zero).method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(animationDuration);
		
		// Marks every child widget as changed once the slide has finished.
		RefreshWidgets();
		
		yield return null;
	}
	public virtual IEnumerator HideHorizontal(bool isBack)
	{
		TweenPosition.Begin(gameObject, animationDuration, new Vector3(2000f * (isBack ? -1 : 1), 0f, 0f)).method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(animationDuration);

		gameObject.SetActive(false);
		
		yield return null;
	}
	
	public virtual IEnumerator ShowVertical()
	{
		gameObject.transform.localPosition = Vector3.zero;
		

		yield return null;
	}
	public virtual IEnumerator HideVertical()
	{
		gameObject.transform.localPosition = Vector3.zero;

		yield return new WaitForSeconds(animationDuration);

		gameObject.SetActive(false);
		
		yield return null;
	}
	
	public override void Back(){ Singleton<PYUIController>.instance.Hide(gameObject, Constants.UI_LAYER_OVERLAY); }
}
