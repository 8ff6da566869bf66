/*
 * Handles one button in GameUI's grid. It can pop in with a bounce and a sound, pulse its alpha,
 * and time out. Expire waits duration minus 10 seconds, pulses for the last 10, then hides the
 * button and calls the callback. A click cancels a pending expiry, and disabling the object stops
 * the coroutines it started by name and the expiry routine.
 */
using UnityEngine;
using System.Collections;

public class GameUIButton : MonoBehaviour
{
	public string audioPath;
	public string audioPathOnPress;
	public GameUI.ButtonType type;
	/// <summary>
	/// Holds the running ExpireHelper so that OnClick and OnDisable can stop it.
	/// </summary>
	private Coroutine expireRoutine;

	private void OnClick()
	{
		if (!string.IsNullOrEmpty(audioPathOnPress))
		{
			PYAudioPlayer player = Singleton<PYAudioController>.instance.GetSoundEffect(audioPathOnPress);
			if (player != null) player.Play();
		}

		if (expireRoutine != null) StopCoroutine(expireRoutine);
	}

	private void OnDisable()
	{
		StopCoroutine("AnimateButton");
		StopCoroutine("AnimationFadingHelper");
		StopCoroutine("AnimateHideHelper");
		if (expireRoutine != null)
		{
			StopCoroutine(expireRoutine);
			expireRoutine = null;
		}
	}

	public void Expire(float duration, System.Action onExpire = null)
	{
		expireRoutine = StartCoroutine(ExpireHelper(duration, onExpire));
	}

	private IEnumerator ExpireHelper(float duration, System.Action onExpire)
	{
		float dt = 10;
		// With a duration of 30 the fading starts at 20 seconds and the button hides at 30. A
		// duration under 10 gives a negative wait, so fading starts almost at once.
		yield return new WaitForSeconds(duration - dt);
		AnimateFading();
		yield return new WaitForSeconds(dt);
		// Hiding disables the object, so OnDisable runs before onExpire is called.
		Animate(false);
		if (onExpire != null) onExpire();
	}

	#region animate show-hide
	private IEnumerator AnimateButton()
	{
		gameObject.GetComponent<UISprite>().MakePixelPerfect();
		TweenAlpha.Begin(gameObject, 0, 1);
		// The button is reset to the grid origin and moved to the first sibling. The caller's
		// Reposition then lays it out again.
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.SetAsFirstSibling();
		SingletonPersistant<PYAnimationFramework>.instance.Bounce(gameObject, 0.3f, Vector3.one * 1.3f , Vector3.one);
		if (!string.IsNullOrEmpty(audioPath))
		{
			PYAudioPlayer player = Singleton<PYAudioController>.instance.GetSoundEffect(audioPath);
			if (player != null) player.Play();
		}
		yield return new WaitForSeconds(0.3f);
	}
	public void Animate(bool show)
	{
		if (show)
		{
			gameObject.SetActive(true);
			// Starting the coroutine by name lets OnDisable stop it by name.
			StartCoroutine("AnimateButton");
		}
		else
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}

	private IEnumerator AnimateHideHelper()
	{
		float 	dt;
	
		dt = 0.5f;
		TweenScale.Begin(gameObject, dt, Vector3.one * 1.5f).method = UITweener.Method.EaseInOut;
		TweenAlpha.Begin(gameObject, dt, 0).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(dt);
		
		gameObject.SetActive(false);
	}
	#endregion

	#region animate fading infinitely
	public void AnimateFading()
	{
		// The pulse starts only while the object is active. Any pulse already running is stopped
		// first so that two never overlap.
		if (gameObject.activeSelf)
		{
			StopCoroutine("AnimationFadingHelper");
			StartCoroutine("AnimationFadingHelper");
		}
	}

	private IEnumerator AnimationFadingHelper()
	{
		float 	dt;
		float	alpha1 = 1;
		float	alpha2 = 0.5f;
		dt = 1.0f;

		// This loop ends only through StopCoroutine or when the object is disabled.
		while (true)
		{
			TweenAlpha.Begin(gameObject, dt/2, alpha1).method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(dt/2);
	
			TweenAlpha.Begin(gameObject, dt/2, alpha2).method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(dt/2);
		}
	}
	#endregion
}
