/*
 * A persistent singleton component that starts UI animations on other GameObjects, using NGUI
 * tweens, LeanTween splines and its own coroutines. Each public animation method creates a
 * PYAnimation handle, starts a helper coroutine on this component, and returns the handle. When
 * the sequence ends, the coroutine calls a closure that invokes the handle's onFinish if one is
 * set. The closure reads onFinish only at that moment, so a caller can assign it after the call
 * returns, provided the coroutine has not already finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PYAnimationFramework : SingletonPersistant<PYAnimationFramework>
{
	private void Awake()
	{
		gameObject.name = "~" + typeof(PYAnimationFramework).Name;
	}

	public void AddAnimatorAnimation(GameObject obj, string animationName)
	{
		Animator anim = obj.AddComponent<Animator>();
		// Resources.Load returns null when no controller exists under Animations/, which leaves
		// the new Animator without a controller.
		anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animations/" + animationName);
	}

	public UIPanel AddGleam(UISprite sprite)
	{

		// The soft-clipping panel is sized to the sprite's width and height, so the gleam child
		// only shows inside the sprite's bounds.
		UIPanel panel = sprite.gameObject.AddComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.depth = NGUITools.FindInParents<UIPanel>(sprite.gameObject).depth + 1;
		panel.SetRect(0, 0, sprite.width, sprite.height);

		GameObject gleam = PYPrefabController.instance.InstantiatePrefab("Animation/Game/GleamAnimation", sprite.gameObject, true);
		GleamAnimation gleamAnim = gleam.GetComponent<GleamAnimation>();
		gleamAnim.Animate(0.3f, 2.583f, sprite);
		gleamAnim.gameObject.layer = sprite.gameObject.layer;
		// One depth above the sprite makes the gleam draw on top of it.
		gleamAnim.GetComponent<UISprite>().depth = sprite.depth + 1;

		NGUITools.MarkParentAsChanged(sprite.gameObject);

		return panel;
	}

	private void GleamHelper(UISprite spriteGleam, float delay, float amount)
	{
		// Sweeps the sprite from x = -170 to x = 170 in local space over 0.3 s.
		spriteGleam.transform.localPosition = new Vector3(-170, 0, 0);
		TweenPosition.Begin(spriteGleam.gameObject, 0.3f, new Vector3(170, 0, 0));
	}

	public PYAnimation Shake(GameObject obj, float amount, float duration, bool increasing = false)
	{
		PYAnimation anim = new PYAnimation();
		// Amount is divided by 100, so amount 50 gives a shake radius of 0.5 world units.
		StartCoroutine(ShakeHelper(obj, amount / 100.0f, duration, increasing, () =>
		{
			if(anim.onFinish != null)
			{
				anim.onFinish();
			}
		}));

		return anim;
	}

	private IEnumerator ShakeHelper(GameObject obj, float amount, float duration, bool increasing, Action onFinished)
	{
		// The radius changes linearly by amount/duration per second of counted time, going from
		// amount toward 0, or from 0 toward amount when increasing. Example: amount 0.5 and
		// duration 1 gives a step of 0.01 every 0.02 s.
		float shake = increasing ? 0.0f : amount;
		Vector3 startPosition = obj.transform.position;
		float elapsedTime = 0f;
		float dt = 0.02f;
		while(true)
		{
			// Time advances by the fixed dt rather than real frame time. The world position is
			// restored before finishing, so the object ends where it started.
			if(elapsedTime > duration)
			{
				obj.transform.position = startPosition;
				break;
			}

			obj.transform.position = startPosition + UnityEngine.Random.insideUnitSphere  * shake;
			shake += (increasing ? 1 : -1) * (amount / duration * dt);

			elapsedTime += dt;
			yield return new WaitForSeconds(dt);
		}

		onFinished();
		yield return null;
	}

	public PYAnimation Bounce(GameObject obj, float duration, Vector3 scalePivot, Vector3 scaleFinal, int bounces = 1)
	{
		Vector3 scaleNormal = Vector3.one;
		Vector3 scaleMax = scalePivot;

		// There are bounces + 1 scale targets (the bounce targets plus scaleFinal), each sharing
		// an equal slice of the duration.
		float dt = duration / (bounces + 1);
		List<Vector3> scales = new List<Vector3>();
		float dScale = 1.0f;
		for(int i = 0; i < bounces; i++)
		{
			// Targets alternate above and below scale one with shrinking amplitude. Example:
			// bounces 2 and scalePivot (1.2,1.2,1.2) give 1.2, then 0.9, then scaleFinal. With
			// bounces 0, only scaleFinal remains and dt equals the whole duration.
			Vector3 scaleI = (scaleMax - scaleNormal) * (bounces - i) / bounces * dScale + scaleNormal;
			dScale *= -1.0f;

			scales.Add(scaleI);
		}

		scales.Add(scaleFinal);

		PYAnimation anim = new PYAnimation();
		StartCoroutine(BounceInHelper(obj, dt, scales, () =>
		{
			if(anim.onFinish != null)
			{
				anim.onFinish();
			}
		}));

		return anim;
	}

	private IEnumerator BounceInHelper(GameObject obj, float dt, List<Vector3> scales, Action onFinished)
	{
		for(int i = 0; i < scales.Count; i++)
		{
			Vector3 scale = scales[i];
			// Each tween starts from the current scale, and waiting dt before the next one chains
			// them in sequence.
			TweenScale.Begin(obj, dt, scale).method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(dt);
		}

		onFinished();
		yield return null;
	}

	public PYAnimation Blink(GameObject obj, float duration, Vector3 scale, Color color1 = new Color(), Color color2 = new Color())
	{
		PYAnimation anim = new PYAnimation();
		StartCoroutine(BlinkHelper(obj, duration, scale, color1, color2, () =>
		{
			if(anim.onFinish != null)
			{
				anim.onFinish();
			}
		}));

		return anim;
	}

	private IEnumerator BlinkHelper(GameObject obj, float duration, Vector3 scale, Color color1, Color color2, Action onFinished)
	{
		float dt = duration;
		
		TweenScale.Begin(obj, dt, scale).method = UITweener.Method.EaseOut;
		// A default Color (all zero) means no colour tween. Because of this, fully transparent
		// black cannot be used as a target.
		if(color1 != new Color())
		{
			TweenColor.Begin(obj, dt, color1).method = UITweener.Method.EaseOut;
		}

		// The full blink takes twice the duration: scale out, then back to one.
		yield return new WaitForSeconds(dt);

		TweenScale.Begin(obj, dt, Vector3.one).method = UITweener.Method.EaseIn;
		if(color2 != new Color())
		{
			TweenColor.Begin(obj, dt, color2).method = UITweener.Method.EaseIn;
		}

		yield return new WaitForSeconds(dt);

		onFinished();
		yield return null;
	}

	public PYAnimation Leap(GameObject obj, float duration, Vector3 endPosition, float height, int bounces, float bounciness, Action onBounce = null)
	{
		PYAnimation anim = new PYAnimation();
		StartCoroutine(LeapHelper(obj, duration, endPosition, height, bounces, bounciness, () =>
		{
			if(anim.onFinish != null)
			{
				anim.onFinish();
			}
		}, onBounce));

		return anim;
	}

	private IEnumerator LeapHelper(GameObject obj, float duration, Vector3 endPosition, float height, int bounces, float bounciness, Action onFinished, Action onBounce = null)
	{
		float k = 1.0f;
		// The offset is taken once from the starting position. Every later leap covers the
		// horizontal part scaled by k, and only the first leap applies the vertical change.
		Vector3 dp = endPosition - obj.transform.localPosition;
		for(int i = 0; i < bounces; i++)
		{
			Vector3 p0 = obj.transform.localPosition;
			float h = height * k;
			Vector3 pf = new Vector3(p0.x + dp.x * k, i == 0 ? p0.y + dp.y : p0.y);
			// The apex sits horizontally halfway and h above the landing height. Z is zero for
			// both apex and landing.
			Vector3 p1 = new Vector3(p0.x + (pf.x - p0.x) / 2.0f, pf.y + h, 0.0f);
			List<Vector3> points = new List<Vector3>();
			// LeanTween splines treat the first and last points as control points. The endpoints
			// are doubled so the path actually passes through p0 and pf.
			points.Add(p0);
			points.Add(p0);
			points.Add(p1);
			points.Add(pf);
			points.Add(pf);
			LTDescr tween = LeanTween.moveSplineLocal(obj, points.ToArray(), duration);
			tween.tweenType = LeanTweenType.linear;
			StartCoroutine(LeapScaleHelper(obj, duration, bounciness));

			yield return new WaitForSeconds(duration);

			if(onBounce != null)
			{
				onBounce();
			}

			k *= bounciness;
			// Example: bounciness 0.5 halves height and distance each leap while keeping the
			// duration unchanged; 0.25 also halves the duration.
			duration *= bounciness * 2.0f;
		}

		onFinished();
		yield return null;
	}

	private IEnumerator LeapScaleHelper(GameObject obj, float duration, float bounciness)
	{
		// The waits add up to the leap duration: 0.1 + (d/2 - 0.1) × 2 + 0.1 = d. Example:
		// bounciness 0.2 squashes y to 0.8, then x to 0.7, at takeoff and at landing.
		float dt = 0.1f;
		TweenScale.Begin(obj, dt, new Vector3(1, 1 - bounciness * 1, 1)).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(dt);
		TweenScale.Begin(obj, dt, new Vector3(1 - bounciness * 1.5f, 1 - bounciness * 1, 1)).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(duration / 2 - dt);
		TweenScale.Begin(obj, dt, new Vector3(1, 1, 1)).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(duration / 2 - dt);
		TweenScale.Begin(obj, dt, new Vector3(1, 1 - bounciness * 1, 1)).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(dt);
		TweenScale.Begin(obj, dt, new Vector3(1, 1, 1)).method = UITweener.Method.EaseInOut;
	}

	public PYAnimation MoveSplineLocal(GameObject obj, float time, int pivots, Vector2 bendAmount, Vector3 endPosition)
	{
		PYAnimation anim = new PYAnimation();
		StartCoroutine(MoveSplineLocalHelper(obj, time, pivots, bendAmount, endPosition, () =>
		{
			if(anim.onFinish != null)
			{
				anim.onFinish();
			}
		}));

		return anim;
	}

	private IEnumerator MoveSplineLocalHelper(GameObject obj, float time, int pivots, Vector2 amount, Vector3 endPosition, Action onFinished)
	{
		Vector3 p0 = obj.transform.localPosition;
		Vector3 pf = endPosition;
		Vector3 dp = pf - p0;
		List<Vector3> points = new List<Vector3>();
		points.Add(p0);
		points.Add(p0);
		for(int i = 0; i < pivots; i++)
		{
			// Pivots are spread evenly, excluding the ends. For example, one pivot sits at the
			// midpoint, k = 0.5.
			float k = (i + 1) / (float)(pivots + 1);
			float kx = amount.x * Mathf.Sign(dp.x);
			// The bend pushes x along the travel direction and y against it. Mathf.Sign returns 1
			// for zero.
			float ky = amount.y * -Mathf.Sign(dp.y);
			Vector3 p = p0 + dp * k + new Vector3(kx, ky, 0);
			points.Add(p);
		}
		points.Add(pf);
		points.Add(pf);

		LTDescr tween = LeanTween.moveSplineLocal(obj, points.ToArray(), time);
		tween.tweenType = LeanTweenType.easeInOutSine;

		yield return new WaitForSeconds(time);

		onFinished();
		yield return null;
	}

	public PYAnimation MoveSplineLocal(GameObject obj, float time, int pivots, float amount, Vector3 endPosition)
	{
		PYAnimation anim = new PYAnimation();
		StartCoroutine(MoveSplineLocalHelper(obj, time, pivots, amount, endPosition, () =>
		{
			if(anim.onFinish != null)
			{
				anim.onFinish();
			}
		}));

		return anim;
	}

	private IEnumerator MoveSplineLocalHelper(GameObject obj, float time, int pivots, float amount, Vector3 endPosition, Action onFinished)
	{
		Vector3 p0 = obj.transform.localPosition;
		Vector3 pf = endPosition;
		Vector3 dp = pf - p0;
		List<Vector3> points = new List<Vector3>();
		points.Add(p0);
		points.Add(p0);
		for(int i = 0; i < pivots; i++)
		{
			// Here k reaches 1, so the last pivot starts at the endpoint before scaling.
			float k = (i + 1) / (float)pivots;
			float kx = 1 / (1 + amount);
			float ky = 1 - amount;
			Vector3 p = p0 + dp * k;
			// Scaling is relative to the parent's origin, not the path. Example: amount 0.5 and
			// one pivot give (pf.x / 1.5, pf.y × 0.5).
			Vector3 p1 = new Vector3(p.x * kx, p.y * ky, p.z);
			points.Add(p1);
		}
		points.Add(pf);
		points.Add(pf);

		LTDescr tween = LeanTween.moveSplineLocal(obj, points.ToArray(), time);
		tween.tweenType = LeanTweenType.linear;

		yield return new WaitForSeconds(time);

		onFinished();
		yield return null;
	}
}
