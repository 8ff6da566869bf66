// Stand-in for NGUI's UIScrollView, UICenterOnChild and UIDragScrollView. A scroll view moves its
// content by moving its own transform while shifting its panel's clip offset the other way, so the
// clip region (the window) stays put. A finger pressed on a UIDragScrollView drags the content along
// the scroll view's movement (onDragStarted at its first move); on release onDragFinished is called
// and the UICenterOnChild recentres on the nearest child. A drag leaves no momentum (the centring
// takes over), so momentum is zero unless a script sets currentMomentum; then it coasts and dampens,
// calling onMomentumMove each frame and onStoppedMoving when it stops. StopScroll() (a member this
// game's NGUI has) ends the coasting. UICenterOnChild (on the object holding the items) moves the
// scroll view so that a child sits at the centre of the window; the move is made at once and calls
// onCenter and onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool smoothDragStart = true;
	public float momentumAmount = 35f;
	public float dampenStrength = 9f;
	public UICenterOnChild centerOnChild;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	Vector3 mMomentum = Vector3.zero;
	UIPanel mPanel;
	bool mPressed, mDragStarted;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
				if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	/// <summary>The speed the content coasts at (local units per second).</summary>
	public Vector3 currentMomentum
	{
		get { return mMomentum; }
		set { mMomentum = value; }
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	/// <summary>The content's bounds (its widgets, else its objects) in the scroll view's own space.</summary>
	public Bounds bounds
	{
		get
		{
			bool any = false;
			Vector3 min = Vector3.zero, max = Vector3.zero;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				if (w.gameObject == gameObject) continue;
				foreach (Vector3 corner in w.worldCorners) Grow(transform.InverseTransformPoint(corner), ref any, ref min, ref max);
			}
			if (!any)
				foreach (Transform t in GetComponentsInChildren<Transform>())
					if (t != transform) Grow(transform.InverseTransformPoint(t.position), ref any, ref min, ref max);
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	static void Grow(Vector3 p, ref bool any, ref Vector3 min, ref Vector3 max)
	{
		if (!any) { min = max = p; any = true; return; }
		min = Vector3.Min(min, p);
		max = Vector3.Max(max, p);
	}

	/// <summary>Moves the content by the offset (in the parent's space); the window stays.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	/// <summary>Scrolls so that 0 shows the content's left (top) edge at the window's left (top)
	/// edge and 1 its right (bottom) edge at the window's right (bottom) edge.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.size.x == 0f && b.size.y == 0f) return;
		Vector4 clip = panel.finalClipRegion;
		float hw = clip.z * 0.5f, hh = clip.w * 0.5f;
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally)
		{
			float left = Mathf.LerpUnclamped(b.min.x, b.max.x - clip.z, x);
			move.x = (clip.x - hw) - left;
		}
		if (canMoveVertically)
		{
			float top = Mathf.LerpUnclamped(b.max.y, b.min.y + clip.w, y);
			move.y = (clip.y + hh) - top;
		}
		if (move != Vector3.zero) MoveRelative(move);
	}

	/// <summary>Back to the start of the content (left or top).</summary>
	public void ResetPosition()
	{
		mMomentum = Vector3.zero;
		SetDragAmount(0f, 0f, true);
	}

	/// <summary>Ends any coasting.</summary>
	public void StopScroll()
	{
		mMomentum = Vector3.zero;
	}

	/// <summary>A finger goes down on the content (pressed) or lifts from it.</summary>
	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed)
		{
			mMomentum = Vector3.zero;
			mDragStarted = false;
			return;
		}
		if (mDragStarted && onDragFinished != null) onDragFinished();
		if (centerOnChild != null) centerOnChild.Recenter();
	}

	/// <summary>The pressed finger moved by delta (screen units, which map to world 1:1): the content
	/// follows it along the scroll view's movement.</summary>
	public void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector3 offset = transform.InverseTransformPoint(delta) - transform.InverseTransformPoint(Vector3.zero);
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		MoveRelative(offset);
	}

	void LateUpdate()
	{
		if (mMomentum == Vector3.zero) return;
		float delta = Time.unscaledDeltaTime;
		Vector3 m = mMomentum;
		if (!canMoveHorizontally) m.x = 0f;
		if (!canMoveVertically) m.y = 0f;
		m.z = 0f;
		MoveRelative(m * delta);
		mMomentum *= Mathf.Exp(-Math.Max(dampenStrength, 0.01f) * delta);
		if (onMomentumMove != null) onMomentumMove();
		if (mMomentum.sqrMagnitude < 0.0001f && mMomentum != Vector3.zero)
		{
			mMomentum = Vector3.zero;
			if (onStoppedMoving != null) onStoppedMoving();
		}
	}
}

/// <summary>Centres the scroll view above on one of this object's children.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public delegate void OnFinished();

	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	public OnFinished onFinished;

	GameObject mCenteredObject;
	UIScrollView mScrollView;

	UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			return mScrollView;
		}
	}

	void OnTransformParentChanged() { mScrollView = null; }

	Vector3 WindowCentre()
	{
		Vector3[] c = scrollView.panel.worldCorners;
		return (c[0] + c[2]) * 0.5f;
	}

	/// <summary>Finds the active child nearest the centre of the window; centres on it when asked
	/// (move), else only reports it. Returns it (null when there is none).</summary>
	public GameObject Recenter(bool move = true)
	{
		if (scrollView == null) return null;
		Vector3 centre = WindowCentre();
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - centre).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = t;
			}
		}
		if (closest == null) return null;
		if (move) CenterOn(closest);
		return closest.gameObject;
	}

	/// <summary>Moves the scroll view so that the target sits at the centre of the window.</summary>
	public void CenterOn(Transform target)
	{
		UIScrollView sv = scrollView;
		if (sv == null || target == null) return;
		Transform panelTrans = sv.transform;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(WindowCentre());
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		sv.currentMomentum = Vector3.zero;
		sv.MoveRelative(-offset);
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
		if (onFinished != null) onFinished();
	}
}

/// <summary>Hands the presses and drags its object receives to the scroll view it is in (its own
/// or a parent's).</summary>
public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScrollView;

	UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			return mScrollView;
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && scrollView != null) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null) scrollView.Drag(delta);
	}
}
