// Stand-in for NGUI's tweens: UITweener and TweenAlpha, TweenColor, TweenPosition, TweenRotation,
// TweenScale. An enabled tween moves its value from `from` to `to` over `duration` seconds as frames
// run (unscaled time when ignoreTimeScale), after `delay`, eased by `method`, once, looping or
// ping-ponging by `style`; a Once tween that reaches its end disables itself and runs its
// onFinished EventDelegates (UITweener.current is the tween meanwhile). Begin(go, duration, value)
// starts the tween from the object's current value (duration 0: the end value at once).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mFactor;
	bool mForward = true;

	/// <summary>Factor per second, negative while playing in reverse.</summary>
	public float amountPerDelta
	{
		get
		{
			float a = duration > 0f ? 1f / duration : 1000f;
			return mForward ? a : -a;
		}
	}

	const float Epsilon = 1e-4f;

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float now = ignoreTimeScale ? Time.unscaledTime : Time.time;

		if (!mStarted)
		{
			// the tween began at the start of this frame; the delay counts from there
			mStarted = true;
			mStartTime = now - delta + delay;
		}
		if (now < mStartTime) return;
		delta = Math.Min(delta, now - mStartTime);

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mForward = !mForward;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mForward = !mForward;
			}
		}

		if (style == Style.Once && (duration <= 0f || (mForward && mFactor >= 1f - Epsilon) || (!mForward && mFactor <= Epsilon)))
		{
			mFactor = mForward ? 1f : 0f;
			Sample(mFactor, true);
			enabled = false;
			Finished();
		}
		else Sample(mFactor, false);
	}

	void Finished()
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = null; }
	}

	void OnDisable() { mStarted = false; }

	/// <summary>Shows the tween at the factor (0..1), eased by the method.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		const float pi2 = (float)Math.PI * 2f;
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Sin(0.5f * (float)Math.PI * (1f - val));
				break;
			case Method.EaseOut:
				val = Mathf.Sin(0.5f * (float)Math.PI * val);
				break;
			case Method.EaseInOut:
				val = val - Mathf.Sin(val * pi2) / pi2;
				break;
			case Method.BounceIn:
				val = Bounce(val);
				break;
			case Method.BounceOut:
				val = 1f - Bounce(1f - val);
				break;
		}
		OnUpdate(val, isFinished);
	}

	// a ball dropped on the floor: 0 at the start, 1 at the end, with three smaller bounces
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	/// <summary>Applies the eased factor to the tweened value.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(true); }

	/// <summary>Plays toward `to` (forward) or back toward `from`, from where it is now.</summary>
	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	/// <summary>Goes back to the start of its direction: `from` forward, `to` in reverse.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}

	/// <summary>Starts a tween of this kind on the object (reusing one already there) over the duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mForward = true;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	// a tween begun with no duration shows its end value at once
	protected static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f)
		{
			comp.mFactor = 1f;
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Tweens the alpha of a widget or panel (or of a sprite renderer or material).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	bool mCached;
	UIRect mRect;
	SpriteRenderer mSr;
	Material mMat;

	void Cache()
	{
		if (mCached) return;
		mCached = true;
		mRect = GetComponent<UIRect>();
		if (mRect != null) return;
		mSr = GetComponent<SpriteRenderer>();
		if (mSr != null) return;
		Renderer ren = GetComponent<Renderer>();
		if (ren != null) { mMat = ren.material; return; }
		mRect = GetComponentInChildren<UIRect>();
	}

	public float value
	{
		get
		{
			Cache();
			if (mRect != null) return mRect.alpha;
			if (mSr != null) return mSr.color.a;
			return mMat != null ? mMat.color.a : 1f;
		}
		set
		{
			Cache();
			if (mRect != null) mRect.alpha = value;
			else if (mSr != null) { Color c = mSr.color; c.a = value; mSr.color = c; }
			else if (mMat != null) { Color c = mMat.color; c.a = value; mMat.color = c; }
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.LerpUnclamped(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return Finish(comp, duration);
	}

}

/// <summary>Tweens the colour of a widget (or of a light, sprite renderer or material).</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	bool mCached;
	UIWidget mWidget;
	Light mLight;
	SpriteRenderer mSr;
	Material mMat;

	void Cache()
	{
		if (mCached) return;
		mCached = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget != null) return;
		mSr = GetComponent<SpriteRenderer>();
		if (mSr != null) return;
		mLight = GetComponent<Light>();
		if (mLight != null) return;
		Renderer ren = GetComponent<Renderer>();
		if (ren != null) { mMat = ren.material; return; }
		mWidget = GetComponentInChildren<UIWidget>();
	}

	public Color value
	{
		get
		{
			Cache();
			if (mWidget != null) return mWidget.color;
			if (mSr != null) return mSr.color;
			if (mLight != null) return mLight.color;
			return mMat != null ? mMat.color : Color.black;
		}
		set
		{
			Cache();
			if (mWidget != null) mWidget.color = value;
			else if (mSr != null) mSr.color = value;
			else if (mLight != null) mLight.color = value;
			else if (mMat != null) mMat.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = new Color(Mathf.LerpUnclamped(from.r, to.r, factor), Mathf.LerpUnclamped(from.g, to.g, factor),
			Mathf.LerpUnclamped(from.b, to.b, factor), Mathf.LerpUnclamped(from.a, to.a, factor));
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		return Finish(comp, duration);
	}

}

/// <summary>Tweens the local (or world) position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set
		{
			if (worldSpace) transform.position = value;
			else transform.localPosition = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.LerpUnclamped(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.value;
		comp.to = pos;
		return Finish(comp, duration);
	}

}

/// <summary>Tweens the local rotation between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor));
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		return Finish(comp, duration);
	}

}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Vector3.LerpUnclamped(from, to, factor);
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return Finish(comp, duration);
	}

}
