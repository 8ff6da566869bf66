using UnityEngine;
using System.Collections;

/// <summary>
/// Page opened from the pull-up tab bar. Pages stack on the pull-up layer; a page rises from below
/// the screen when shown and drops back out of view when hidden.
/// </summary>
public class UI_overlay_pull_up : PYUIObjectExtended {
	private Coroutine showRoutine;
	private Coroutine hideRoutine;

	private float animationDuration               = 0.2f;
	private float offscreenY                      = -2000f;

	public override void OnShow()
	{
		StopCoroutines();

		gameObject.SetActive(true);
		showRoutine = StartCoroutine(ShowHelper());

		base.OnShow();
	}

	public override void OnHide()
	{
		StopCoroutines();

		// Reactivated so the hide coroutine can run even if the page had been turned off.
		gameObject.SetActive(true);
		hideRoutine = StartCoroutine(HideHelper());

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

	public virtual IEnumerator ShowHelper()
	{
		gameObject.transform.localPosition = new Vector3(0f, offscreenY, 0f);
		TweenPosition.Begin(gameObject, animationDuration, Vector3.zero).method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(animationDuration);
	}

	public virtual IEnumerator HideHelper()
	{
		TweenPosition.Begin(gameObject, animationDuration, new Vector3(0f, offscreenY, 0f)).method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(animationDuration);

		gameObject.SetActive(false);
	}

	public override void Back(){ Singleton<PYUIController>.instance.Hide(gameObject, Constants.UI_LAYER_PULLUP); }
}
