/*
 * Currency pickup animation that floats the coin up to a random spot while fading and bouncing it
 * in, then flies it to the end position and fades it out. Flight time is distance / 1000, so 600
 * units take 0.6 s. onFinish runs before the object is deactivated.
 */
using UnityEngine;
using System;
using System.Collections;

public class XMASCurrencyAnimation : CoinAnimation {

	protected override IEnumerator animateHelper (Vector3 endPosition, Action onFinish)
	{
        scaler.localScale = Vector3.one;
        float dt = .5f;
        float dtScale = .7f;
        // Offset of -50 to 50 in x and 200 to 250 in y above the start position.
        Vector3 floatAmount = new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(200f, 250f), 0);
        TweenPosition.Begin(this.gameObject, dt, transform.localPosition + floatAmount).method = UITweener.Method.EaseInOut;
        Hide();
        AnimateShow(dt);
        SingletonPersistant<PYAnimationFramework>.instance.Bounce(sprite.gameObject, dtScale, Vector3.one * 1.3f, Vector3.one, 3);
		// Waits for the 0.7 s bounce, which outlasts the 0.5 s float.
		yield return new WaitForSeconds(dtScale);

		float dtSpline = Vector3.Distance (endPosition, transform.localPosition) / 1000.0f;
		TweenPosition.Begin(this.gameObject, dtSpline, endPosition).method = UITweener.Method.EaseInOut;
		AnimateHide(dtSpline);
        yield return new WaitForSeconds(dtSpline);

		if(onFinish!=null)onFinish();
		gameObject.SetActive(false);	
		yield break;
	}
}
