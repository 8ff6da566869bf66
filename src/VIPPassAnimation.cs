/*
 * A coin-style animation: it hides, shows over 0.1 s, then moves to the target at 1000 units per
 * second while scaling and fading. After that it calls onFinish and deactivates.
 */
using System.Collections;
using UnityEngine;

public class VIPPassAnimation : CoinAnimation {

	protected override IEnumerator animateHelper(Vector3 endPosition, System.Action onFinish) {
		float dt = 0.1f;
		
		Hide();
		
		AnimateShow (dt);
		
		yield return new WaitForSeconds(dt);
		
		// A 500-unit move takes 0.5 s.
		float dtSpline = Vector3.Distance(endPosition,transform.localPosition) / 1000f;
		TweenPosition.Begin(gameObject,dtSpline,endPosition).method = UITweener.Method.EaseInOut;

		// The scale target is 0.5/0.35, about 1.43.
		TweenScale.Begin(sprite.gameObject,dtSpline, Vector3.one * 0.5f / 0.35f).method = UITweener.Method.EaseInOut;

		AnimateHide(dtSpline);
		
		yield return new WaitForSeconds(dtSpline);
		if (onFinish != null) {
			onFinish();
		}
		
		gameObject.SetActive(false);
	}
}
