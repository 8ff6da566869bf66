// Stand-in for NGUI's UIButton and UIPlaySound. A button runs its onClick EventDelegates when it
// receives the OnClick message (see UICamera) while it is enabled: the component enabled and
// its collider enabled (a button that wakes without a collider gets a BoxCollider fitting its
// widget, as NGUI buttons carry one). Setting isEnabled switches the collider and tints the
// button's widget with disabledColor (showing disabledSprite, when set) or back to its own colour
// and normalSprite. UIPlaySound keeps its clip and volume and plays nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	/// <summary>The object whose widget is tinted (the button itself when left empty).</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	/// <summary>The sprite shown while the button is disabled (none: the sprite stays).</summary>
	public string disabledSprite;
	[SerializeField] string mNormalSprite;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] Color mDefaultColor = Color.white;
	bool mInitDone, mShowsDisabledSprite;
	State mState = State.Normal;

	// a button is hit through its collider: one placed without any gets a box the size of its widget
	void Awake()
	{
		Init();
		if (GetComponent<Collider>() == null && GetComponent<Collider2D>() == null) NGUITools.AddWidgetCollider(gameObject);
	}

	// the button's own colour is that of its widget when it first wakes
	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) mDefaultColor = w.color;
		if (string.IsNullOrEmpty(mNormalSprite))
		{
			UISprite s = GetComponent<UISprite>();
			if (s != null) mNormalSprite = s.spriteName;
		}
	}

	/// <summary>The colour of the button when it is enabled and idle.</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; if (mState == State.Normal) Tint(value); }
	}

	/// <summary>The sprite shown while idle: setting it also sets the sprite of the button's UISprite.</summary>
	public string normalSprite
	{
		get { Init(); return mNormalSprite; }
		set
		{
			Init();
			mNormalSprite = value;
			UISprite s = GetComponent<UISprite>();
			if (s != null && mState != State.Disabled) s.spriteName = value;
		}
	}

	/// <summary>Enabled: the component is enabled and its collider (if any) is enabled.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			if (col != null) return col.enabled;
			Collider2D col2 = GetComponent<Collider2D>();
			return col2 == null || col2.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			Collider2D col2 = GetComponent<Collider2D>();
			if (col != null) col.enabled = value;
			else if (col2 != null) col2.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	void SetState(State s, bool instant)
	{
		Init();
		mState = s;
		switch (s)
		{
			case State.Hover: Tint(hover); break;
			case State.Pressed: Tint(pressed); break;
			case State.Disabled: Tint(disabledColor); break;
			default: Tint(mDefaultColor); break;
		}
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null) return;
		if (s == State.Disabled && !string.IsNullOrEmpty(disabledSprite))
		{
			sprite.spriteName = disabledSprite;
			mShowsDisabledSprite = true;
		}
		else if (s != State.Disabled && mShowsDisabledSprite)
		{
			mShowsDisabledSprite = false;
			if (!string.IsNullOrEmpty(mNormalSprite)) sprite.spriteName = mNormalSprite;
		}
	}

	void Tint(Color c)
	{
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		UIWidget w = target.GetComponent<UIWidget>();
		if (w != null) w.color = c;
	}

	void OnEnable()
	{
		Init();
		if (!isEnabled) SetState(State.Disabled, true);
	}

	void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}
}

/// <summary>Plays a sound on a button event; here it keeps its clip and volume and plays nothing.</summary>
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	public void Play() { NGUITools.PlaySound(audioClip, volume); }

	void OnClick() { if (enabled) Play(); }
}
