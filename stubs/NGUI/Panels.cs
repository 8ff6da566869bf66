// Stand-in for NGUI's UIPanel, UIDrawCall (its clipping kinds), UIRoot and UIAnchor. A panel keeps
// its alpha, depth and clip region (a scroll view moves it by shifting the panel and its clip
// offset); the root keeps its design size; an anchor places itself on a side of the screen seen by
// its camera (or of its container widget).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : UIRect
{
	/// <summary>Every enabled panel.</summary>
	public static List<UIPanel> list = new List<UIPanel>();

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth == value) return;
			mDepth = value;
			list.Sort(CompareFunc);
		}
	}

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>The clip region with the clip offset applied, in the panel's own space.</summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	/// <summary>Bottom left, top left, top right, bottom right of the clip region, in the panel's space.</summary>
	public override Vector3[] localCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	/// <summary>Sizes the clip region: centre (x, y) in the panel's space, width and height.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x, y, Mathf.Max(2f, width), Mathf.Max(2f, height));
	}

	/// <summary>Orders panels by depth, then by creation.</summary>
	public static int CompareFunc(UIPanel a, UIPanel b)
	{
		if (a == b) return 0;
		if (a == null) return 1;
		if (b == null) return -1;
		if (a.mDepth != b.mDepth) return a.mDepth < b.mDepth ? -1 : 1;
		return a.GetInstanceID().CompareTo(b.GetInstanceID());
	}

	void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
			list.Sort(CompareFunc);
		}
	}

	void OnDisable() { list.Remove(this); }
}

/// <summary>The top of an NGUI hierarchy: the design size of the screen.</summary>
public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	// the game is portrait: the design size matches the stand-in Screen (720 x 1280)
	public int manualWidth = 720;
	public int manualHeight = 1280;

	/// <summary>Sends the message to every object under every root.</summary>
	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
			if (root != null) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

/// <summary>Keeps its object on a side of the screen (of the camera's view) or of a container widget.</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public GameObject container;
	public Side side = Side.Center;

	void Start() { Place(); }

	void Update() { Place(); }

	/// <summary>The side as a point of the unit rectangle (0..1, from the bottom left).</summary>
	Vector2 SidePoint()
	{
		switch (side)
		{
			case Side.BottomLeft: return new Vector2(0f, 0f);
			case Side.Left: return new Vector2(0f, 0.5f);
			case Side.TopLeft: return new Vector2(0f, 1f);
			case Side.Top: return new Vector2(0.5f, 1f);
			case Side.TopRight: return new Vector2(1f, 1f);
			case Side.Right: return new Vector2(1f, 0.5f);
			case Side.BottomRight: return new Vector2(1f, 0f);
			case Side.Bottom: return new Vector2(0.5f, 0f);
			default: return new Vector2(0.5f, 0.5f);
		}
	}

	/// <summary>Moves the object to its side now.</summary>
	public void Place()
	{
		Vector2 s = SidePoint();
		Vector3 target;
		UIRect rect = container != null ? container.GetComponent<UIRect>() : null;
		if (rect != null)
		{
			Vector3[] c = rect.worldCorners;
			target = new Vector3(Mathf.LerpUnclamped(c[0].x, c[2].x, s.x), Mathf.LerpUnclamped(c[0].y, c[2].y, s.y), transform.position.z);
		}
		else
		{
			Camera cam = uiCamera != null ? uiCamera : NGUITools.FindCameraForLayer(gameObject.layer);
			if (cam == null) return;
			target = cam.ViewportToWorldPoint(new Vector3(s.x, s.y, 0f));
			target.z = transform.position.z;
		}
		transform.position = target;
	}
}
