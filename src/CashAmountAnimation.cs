/*
 * Shows a "+amount" label that fades in, rises 100 units over 1.5 seconds, fades out and
 * deactivates itself. Setting amount rewrites the label text. Animate restarts the coroutine, so a
 * repeated call begins a fresh run.
 */
using System.Collections;
using UnityEngine;

public class CashAmountAnimation : MISARENAnimation {
	public UILabel labelCash;

	[SerializeField]
	private double _amount = 0;
	public double amount {
		get {
			return _amount;
		}
		set {
			_amount = value;
			labelCash.text = "+" + Macro.PriceString(_amount, 0);
		}
	}

	public override void Animate() {

		gameObject.SetActive(true);

		// A zero-duration tween sets full alpha at once, before the coroutine begins its own fade.
		TweenAlpha.Begin(gameObject, 0, 1f).method = UITweener.Method.EaseInOut;

		StopCoroutine("AnimateHelper");
		StartCoroutine("AnimateHelper");
	}

	IEnumerator AnimateHelper() {
		float dt = 1.5f;
		float dtFade = 0.2f;

		TweenAlpha.Begin(gameObject, dtFade, 1f).method = UITweener.Method.EaseInOut;
		TweenPosition.Begin(gameObject, dt, transform.localPosition + new Vector3 (0, 100f, 0)).method = UITweener.Method.EaseOut;
		
		// With dt 1.5 and dtFade 0.2 this waits 1.1 s. The fade-out then ends at 1.3 s, before the
		// 1.5 s rise finishes.
		yield return new WaitForSeconds(dt - 2*dtFade);
		
		TweenAlpha.Begin(gameObject, dtFade, 0).method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(dtFade);
		
		gameObject.SetActive(false);
		
		yield return null;
	}
}
