// Stand-in for NGUI's UIProgressBar and UISlider: value (0..1) is kept, shown on the foreground widget (the fill amount of a filled sprite), and a change runs the
// onChange EventDelegates (UIProgressBar.current is the bar meanwhile). A bar that wakes without
// its foreground or background widget gets a child sprite for each.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	/// <summary>The bar whose onChange is running.</summary>
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	// a bar placed without its widgets gets a child named after each, as the editor's references
	// would: the foreground a filled sprite showing the value, the background a plain sprite
	void Awake()
	{
		if (foregroundWidget == null)
		{
			UISprite fg = Child("foregroundWidget");
			fg.type = UIBasicSprite.Type.Filled;
			fg.fillDirection = fillDirection == FillDirection.BottomToTop || fillDirection == FillDirection.TopToBottom
				? UIBasicSprite.FillDirection.Vertical : UIBasicSprite.FillDirection.Horizontal;
			fg.invert = fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom;
			foregroundWidget = fg;
		}
		if (backgroundWidget == null) backgroundWidget = Child("backgroundWidget");
		ForceUpdate();
	}

	UISprite Child(string childName)
	{
		Transform t = transform.Find(childName);
		GameObject go = t != null ? t.gameObject : NGUITools.AddChild(gameObject);
		go.name = childName;
		UISprite sprite = go.GetComponent<UISprite>();
		return sprite != null ? sprite : go.AddComponent<UISprite>();
	}

	public float value
	{
		get { return mValue; }
		set
		{
			float before = mValue;
			mValue = Mathf.Clamp01(value);
			if (before == mValue) return;
			ForceUpdate();
			if (current == null && enabled && gameObject.activeInHierarchy)
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}

	/// <summary>Shows the value on the foreground.</summary>
	public virtual void ForceUpdate()
	{
		UIBasicSprite fill = foregroundWidget as UIBasicSprite;
		if (fill != null && fill.type == UIBasicSprite.Type.Filled) fill.fillAmount = value;
	}
}

public class UISlider : UIProgressBar
{
}
