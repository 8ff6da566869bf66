// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UITexture and UILabel.
// They draw nothing; they keep what the scripts set (text, sprite name, atlas, colour, alpha,
// size, depth, fill) and answer their corners in world space from size, pivot and transform.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The base of widgets and panels: alpha, corners, anchors.</summary>
public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	/// <summary>Whether any side follows another object.</summary>
	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	/// <summary>The rect's own alpha.</summary>
	public abstract float alpha { get; set; }

	/// <summary>Bottom left, top left, top right, bottom right, in world space.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}
	public abstract Vector3[] localCorners { get; }

	/// <summary>The centre of the rectangle in world space.</summary>
	public Vector3 worldCenter
	{
		get
		{
			Vector3[] c = worldCorners;
			return (c[0] + c[2]) * 0.5f;
		}
	}

	/// <summary>The middles of the left, top, right and bottom sides, in the space of relativeTo
	/// (world space when it is null).</summary>
	public Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] sides = { (c[0] + c[1]) * 0.5f, (c[1] + c[2]) * 0.5f, (c[2] + c[3]) * 0.5f, (c[0] + c[3]) * 0.5f };
		if (relativeTo != null)
			for (int i = 0; i < 4; i++) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		return sides;
	}

	/// <summary>The parent changed: nothing here depends on it.</summary>
	public void ParentHasChanged() { }
}

/// <summary>Anything drawn: colour, alpha, depth, size and pivot.</summary>
public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public void SetDimensions(int w, int h)
	{
		w = Math.Max(w, minWidth);
		h = Math.Max(h, minHeight);
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
	}

	public virtual void MarkAsChanged() { }

	/// <summary>The offset of the pivot inside the rectangle, 0..1 on each axis from the bottom left.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			switch (mPivot)
			{
				case Pivot.TopLeft: return new Vector2(0f, 1f);
				case Pivot.Top: return new Vector2(0.5f, 1f);
				case Pivot.TopRight: return new Vector2(1f, 1f);
				case Pivot.Left: return new Vector2(0f, 0.5f);
				case Pivot.Right: return new Vector2(1f, 0.5f);
				case Pivot.BottomLeft: return new Vector2(0f, 0f);
				case Pivot.Bottom: return new Vector2(0.5f, 0f);
				case Pivot.BottomRight: return new Vector2(1f, 0f);
				default: return new Vector2(0.5f, 0.5f);
			}
		}
	}

	/// <summary>Bottom left, top left, top right, bottom right, in the widget's own space.</summary>
	public override Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
			float x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	/// <summary>Sizes the BoxCollider on the widget to the widget's rectangle.</summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = new Vector3((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}

/// <summary>The sprite kinds shared by UISprite and its relatives: fill, flip.</summary>
public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert;

	public virtual Type type { get { return mType; } set { mType = value; } }
	public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public bool invert { get { return mInvert; } set { mInvert = value; } }
}

/// <summary>A sprite from an atlas, named by spriteName.</summary>
public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas = UIAtlas.blank;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	/// <summary>The sprite of the atlas named spriteName, or null.</summary>
	public UISpriteData GetAtlasSprite()
	{
		return mAtlas != null && !string.IsNullOrEmpty(mSpriteName) ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>Takes the sprite's own size (placeholder sprites have none, so the size stays).</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sd = GetAtlasSprite();
		if (sd != null && sd.width > 0 && sd.height > 0 && type != Type.Sliced && type != Type.Tiled)
			SetDimensions(sd.width + sd.paddingLeft + sd.paddingRight, sd.height + sd.paddingTop + sd.paddingBottom);
	}
}

/// <summary>A widget drawing a whole texture.</summary>
public class UITexture : UIBasicSprite
{
}

/// <summary>A text widget: keeps its text, font and size.</summary>
public class UILabel : UIWidget
{
	public enum Crispness { Never, OnDesktop, Always }

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont = UIFont.blank;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Crispness mCrispness = Crispness.OnDesktop;
	[SerializeField] int mMaxLineCount;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
	public Crispness keepCrispWhenShrunk { get { return mCrispness; } set { mCrispness = value; } }

	/// <summary>The most lines the label shows; 0 means no limit.</summary>
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = Math.Max(0, value); } }
}
