// Stand-in for LeanTween: moveSplineLocal moves an object's local position along a Catmull-Rom
// spline through the given points (the first and last points only steer the ends, as in
// LeanTween) over the given time, eased by the tween's tweenType, and leaves it on the end point.
// Tweens advance with the frames (Time.deltaTime) from a hidden "~LeanTween" object that is made
// on first use; a tween whose object is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInOutSine
}

public class LTDescr
{
	internal GameObject obj;
	internal Vector3[] points;
	internal float time;
	internal float passed;

	public LeanTweenType tweenType = LeanTweenType.linear;

	internal float Ratio()
	{
		float t = time > 0 ? Mathf.Clamp01(passed / time) : 1f;
		switch (tweenType)
		{
			case LeanTweenType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
			default: return t;
		}
	}

	// the point of the spline at ratio t (0..1), spread evenly over its segments
	internal Vector3 Point(float t)
	{
		int segments = points.Length - 3;
		if (segments < 1) return points[points.Length - 1];
		float f = Mathf.Clamp01(t) * segments;
		int i = Mathf.Min((int)f, segments - 1);
		float u = f - i;
		Vector3 p0 = points[i], p1 = points[i + 1], p2 = points[i + 2], p3 = points[i + 3];
		return 0.5f * ((2f * p1) + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (-p0 + 3f * p1 - 3f * p2 + p3) * (u * u * u));
	}

	internal Vector3 End { get { return points.Length >= 4 ? points[points.Length - 2] : points[points.Length - 1]; } }
}

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween runner;

	// at least 4 points: control, start, ..., end, control
	public static LTDescr moveSplineLocal(GameObject gameObject, Vector3[] to, float time)
	{
		if (to == null || to.Length == 0) throw new ArgumentException("LeanTween: moveSplineLocal needs points");
		if (runner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		LTDescr tween = new LTDescr { obj = gameObject, points = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.obj == null)
			{
				tweens.Remove(tween);
				continue;
			}
			tween.passed += dt;
			bool done = tween.passed >= tween.time;
			tween.obj.transform.localPosition = done ? tween.End : tween.Point(tween.Ratio());
			if (done) tweens.Remove(tween);
		}
	}
}
