/*
 * Base pop-up that bounces in from 1% scale and fades its panel in, then reverses both on hide
 * before deactivating. Show and hide stop each other's coroutine by name, so a quick toggle does
 * not leave both running. Touch input is switched off for the length of the show animation.
 */
using UnityEngine;
using System.Collections;

public class MISARENPopUp : PYUIObjectExtended {
	protected float scale                           = 1f;
	protected float animationDuration               = 0.3f;
	
	protected bool animateAlpha = true;
	
	public override void OnPreload()
	{
		base.OnPreload();
		// Scale is applied once at preload; the show and hide bounce targets use the same factor.
		transform.localScale *= scale;
	}

	public override void OnShow()
	{
		gameObject.SetActive(true);

		StopCoroutine("ShowHelper");
		StopCoroutine("HideHelper");
		StartCoroutine("ShowHelper");
	}
	
	public override void OnHide()
	{
		gameObject.SetActive(true);
		
		StopCoroutine("ShowHelper");
		StopCoroutine("HideHelper");
		StartCoroutine("HideHelper");
	}

	public virtual IEnumerator ShowHelper()
	{
		// Shrinks to 1% before the bounce, whose targets are 110% and 100% of scale.
		transform.localScale = Vector3.one * 0.01f;
		Singleton<GameController>.instance.SetTouch(false, false, animationDuration);

		
		if(animateAlpha)
		{
			yield return new WaitForEndOfFrame();
			TweenAlpha.Begin(panel.gameObject, animationDuration / 2, 1f);
		}
		SingletonPersistant<PYAnimationFramework>.instance.Bounce(gameObject, animationDuration, Vector3.one * scale * 1.1f, Vector3.one * scale, 1);

		yield return null;
	}
	public virtual IEnumerator HideHelper()
	{
		if(animateAlpha)
		{
			yield return new WaitForEndOfFrame();
			TweenAlpha.Begin(panel.gameObject, animationDuration / 2, 0f);
		}

		// Hiding bounces toward 1% of scale, and the wait below lets it finish before
		// deactivating.
		SingletonPersistant<PYAnimationFramework>.instance.Bounce(gameObject, animationDuration, Vector3.one * scale * 1.1f, Vector3.one * scale * 0.01f, 1);
		

		yield return new WaitForSeconds(animationDuration);

		gameObject.SetActive(false);
		
		yield return null;
	}
	
	
	
	public override void Back(){ Singleton<PYUIController>.instance.Hide(gameObject); }
}
