/*
 * Animates a coin sprite and its "+amount" label. The coin floats up by a random offset while
 * fading in, then travels along a spline to endPosition while the label fades out. After that it
 * invokes onFinish and deactivates itself. Awake records the sprite's starting scale so that Hide
 * can restore it at the start of each run. Subclasses can override animateHelper and reuse Hide,
 * AnimateShow and AnimateHide.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoinAnimation : MISARENAnimation {
    public UILabel labelCash;
    public UISprite sprite;
    public Transform scaler;

    [SerializeField]
    private double _amount = -1;
    public double amount {
        get {
            return _amount;
        }
        set {
            _amount = value;
            labelCash.text = "+" + Macro.PriceString(_amount, 0);
        }
    }

    public string spriteName {
        get {
            return sprite.spriteName;
        }
        set {
            if(!string.IsNullOrEmpty(value)) {
                sprite.spriteName = value;
                sprite.MakePixelPerfect();
            }
        }
    }

    public void Animate(Vector3 endPosition, Action onFinish) {
        StartCoroutine(animateHelper(endPosition, onFinish));
    }

    protected virtual IEnumerator animateHelper(Vector3 endPosition, Action onFinish) {

        float dt = 0.5f;

        // The drift is random: x in [-50, 50] and y in [200, 250] local units.
        Vector3 floatAmount = new Vector3(UnityEngine.Random.Range(-50f,50f),UnityEngine.Random.Range(200f,250f),0);

        // float up
        TweenPosition.Begin(gameObject, dt, transform.localPosition + floatAmount, false).method = UITweener.Method.EaseInOut;

        // fade in and out
        Hide();
        // Hide runs first so that the fade-in always starts from zero alpha and the default sprite
        // scale.
        AnimateShow(dt);
        yield return new WaitForSeconds(dt);

        // animate move to top
        float dtSpline = Vector3.Distance(endPosition,transform.localPosition)/1000f;

        // dtSpline scales with distance at 1000 units per second; an endPosition 500 units away
        // gives 0.5 s. The spline, sprite scale and label fade all share this duration.
        PYAnimationFramework.instance.MoveSplineLocal(gameObject, dtSpline, 2, UnityEngine.Random.Range(0.1f,0.4f), endPosition);
		// The sprite grows to 0.5/0.35 (about 1.43) times unit scale during the flight.
		TweenScale.Begin(sprite.gameObject, dtSpline, Vector3.one * 0.5f / 0.35f).method = UITweener.Method.EaseInOut;

        AnimateHide(dtSpline);

        yield return new WaitForSeconds(dtSpline);

        // callback
        if(onFinish != null) {
            // The callback runs while the object is still active; deactivation follows it.
            onFinish();
        }

        gameObject.SetActive(false);
    }

    private Vector3 defaultScale = Vector3.one;
    void Awake() {
        // The scale is captured here so that each Hide call can undo the scale tween from the
        // previous run.
        defaultScale = sprite.transform.localScale;
    }

    protected void Hide() {
        labelCash.alpha = sprite.alpha = 0f;
        sprite.transform.localScale = defaultScale;
    }

    protected void AnimateShow(float dt) {
        TweenAlpha.Begin(labelCash.gameObject, dt, 1f).method = UITweener.Method.EaseInOut;
        TweenAlpha.Begin(sprite.gameObject, dt, 1f).method = UITweener.Method.EaseInOut;
    }

    protected void AnimateHide(float dt) {
        TweenAlpha.Begin(labelCash.gameObject, dt, 0f).method = UITweener.Method.EaseInOut;

        // The label also tweens back to unit scale as it fades.
        TweenScale.Begin(labelCash.gameObject, dt, Vector3.one * 1f).method = UITweener.Method.EaseInOut;

    }
}
