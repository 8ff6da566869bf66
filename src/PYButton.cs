/*
 * Wraps an NGUI button on the same object. It forwards click, drag, press and double-click
 * messages to the public delegates, plays a short pressed animation, and recolors and swaps
 * sprites when the enabled state changes. Enabled state has two inputs: the manual flag set by
 * SetButtonEnabled and, once SetButtonCurrency has been called, whether the CurrencyManager
 * balance covers the price. UpdateButtonCurrency combines them on Start, on each matching currency
 * change and on each SetButtonCurrency call, and OnDestroy removes the currency listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PYButton : MonoBehaviour
{
	public delegate void delegateOnClick (PYButton button);
	public delegate void delegateOnDoubleClick (PYButton button);
	public delegate void delegateOnDrag (PYButton button, Vector2 delta);
	public delegate void delegateOnHold (PYButton button);
	public delegate void delegateOnHoldChanged (PYButton button, bool isDown);
	
	public delegateOnClick onClick;
	public delegateOnDrag onDrag;
	public delegateOnHold onHold;
	public delegateOnHoldChanged onHoldChanged;
	public delegateOnDoubleClick onDoubleClick;
	
	/// <summary>
	/// Set by OnPress. While it is true, Update raises onHold every frame, so onHold fires once per
	/// frame for as long as the press lasts.
	/// </summary>
	private bool didHold = false;

	public List<UISprite> sprites = new List<UISprite>();
	public List<UILabel> labels = new List<UILabel>();
	/// <summary>
	/// Original label colors, index-matched to labels. SetLabelColors multiplies against these, so
	/// repeated disable and enable calls do not darken the text step by step.
	/// </summary>
	private List<Color> labelColors = new List<Color>();
	public Animator animator;
	public UISprite sprite;
	public UIButton button;
	
	/// <summary>
	/// Manual enabled flag. Currency updates AND it with affordability, so a currency change never
	/// re-enables a button that was switched off by hand.
	/// </summary>
	private bool isButtonEnabled = true;
	
	/// <summary>
	/// Stores the color on the UIButton and re-applies the current enabled state, so the new tint
	/// shows at once.
	/// </summary>
	public Color disabledColor
	{
		set
		{
			_disabledColor = value;
			if (button != null)
			{
				button.disabledColor = value;
				SetButtonEnabledHelper(button.isEnabled);
			}
		}
	}
	private Color _disabledColor;
	
	private CurrencyManager.CurrencyType currencyType;
	private double currencyAmount;
	private bool isCurrencyButton = false;
	
	void Awake ()
	{
		sprite = GetComponent<UISprite>();
		button = GetComponent<UIButton>();
		
		// GetComponentsInChildren includes this object, so the button's own sprite is skipped here
		// and only child sprites are tinted by SetSpriteColors.
		foreach (UISprite s in GetComponentsInChildren<UISprite>())
		{
			if (s != sprite)
			{
				sprites.Add(s);
			}
		}
		
		foreach (UILabel l in GetComponentsInChildren<UILabel>())
		{
			labels.Add(l);
			labelColors.Add(l.color);
		}
	}
	
	IEnumerator ButtonAnimationHelper ()
	{
		animator.SetBool("IsPressed", true);
		// IsPressed stays true for 0.417 seconds before it is reset.
		yield return new WaitForSeconds(0.417f);
		animator.SetBool("IsPressed", false);
	}
		
	void OnClick ()
	{
		if (animator != null && gameObject.activeInHierarchy)
		{
			StartCoroutine("ButtonAnimationHelper");
		}
		if (onClick != null)
		{
			onClick(this);
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		if (onDrag != null)
		{
			onDrag(this, delta);
		}
	}
	
	void OnPress (bool isDown)
	{
		didHold = isDown;
		if (onHoldChanged != null)
		{
			onHoldChanged(this, isDown);
		}
	}
	
	void OnDoubleClick ()
	{
		if (onDoubleClick != null)
		{
			onDoubleClick(this);
		}
	}
	
	void Update ()
	{
		if (didHold)
		{
			if (onHold != null)
			{
				onHold(this);
			}
		}
	}
	
	
	public void SetButtonCurrency (CurrencyManager.CurrencyType type, double amount, PYLabel currencyLabel = null, int decimals = 1)
	{
		// The currency listener is added only on the first call. Later calls only change the type
		// and amount, which the listener reads from the fields.
		if (!isCurrencyButton)
		{
			isCurrencyButton = true;
			Singleton<CurrencyManager>.instance.OnCurrencyChanged += OnCurrencyChanged;
		}
		
		currencyType = type;
		currencyAmount = amount;
		if (currencyLabel != null)
		{
			// The label shows the price, not the balance, formatted by Macro.PriceString with the
			// given decimals, and is not looked up for localization.
			currencyLabel.SetText(Macro.PriceString(amount,decimals), false);
		}
		
		UpdateButtonCurrency();
	}
	
	void OnCurrencyChanged (CurrencyManager.CurrencyType t, double v)
	{
		if (t == currencyType)
		{
			UpdateButtonCurrency();
		}
	}
	
	public void RemoveButtonCurrency ()
	{
		if (isCurrencyButton)
		{
			Singleton<CurrencyManager>.instance.OnCurrencyChanged -= OnCurrencyChanged;
		}
		isCurrencyButton = false;
	}
	
	void Start ()
	{
		UpdateButtonCurrency();
	}
	
	void OnDestroy ()
	{
		RemoveButtonCurrency();
	}
	
	void UpdateButtonCurrency ()
	{
		if (isCurrencyButton)
		{
			// Example: a price of 100 with a balance of 80 disables the button. Once the balance
			// reaches 100, and the button is not disabled by hand, it is enabled again.
			SetButtonEnabledHelper(Singleton<CurrencyManager>.instance.GetCurrency(currencyType) >= currencyAmount && isButtonEnabled);
		}
	}

	
	public void SetButtonToggled (bool isToggled)
	{
		if (button == null)
		{
			return;
		}

		if (!isToggled)
		{
			// Any _off or _on suffix is stripped first, so 'sound_on' becomes 'sound_off' and
			// 'sound' also becomes 'sound_off'.
			SetButtonSprite(button.normalSprite.Replace("_off", string.Empty).Replace("_on", string.Empty)+"_off");
		}
		else
		{
			SetButtonSprite(button.normalSprite.Replace("_off", string.Empty).Replace("_on", string.Empty)+"_on");
		}
	}
	
	private void SetLabelColors (Color blendColor)
	{
		for (int i=0; i<labels.Count; ++i)
		{
			UILabel label = labels[i];
			Color labelColor = labelColors[i];
			// Only RGB is tinted; the label's current alpha is left as it is.
			label.color = new Color(
				labelColor.r * blendColor.r,
				labelColor.g * blendColor.g,
				labelColor.b * blendColor.b,
				label.color.a
			);
		}
	}
	
	private void SetSpriteColors (Color color)
	{
		foreach (UISprite sprite in sprites)
		{
			sprite.color = new Color(color.r, color.g, color.b, sprite.color.a);
		}
	}
	
	private void SetButtonEnabledHelper (bool isEnabled)
	{
		if (button == null)
		{
			return;
		}
		
		if (isEnabled)
		{
			SetLabelColors(Color.white);
			SetSpriteColors(Color.white);
		}
		else
		{
			SetLabelColors(button.disabledColor);
			SetSpriteColors(button.disabledColor);
		}
		
		if (!string.IsNullOrEmpty(button.normalSprite))
		{
			if (isEnabled)
			{
				// Example: 'play_off@button' loses '@button' and then '_off', and becomes
				// 'play@button' when enabled or 'play_off@button' when disabled. SetButtonSprite
				// ignores names the atlas lacks.
				SetButtonSprite(button.normalSprite.Replace("@button", string.Empty).Replace("_off", string.Empty)+"@button");
			}
			else
			{
				SetButtonSprite(button.normalSprite.Replace("@button", string.Empty).Replace("_off", string.Empty)+"_off@button");
			}
		}
		
		button.isEnabled = isEnabled;
	}
	
	public void SetButtonEnabled (bool isEnabled)
	{
		isButtonEnabled = isEnabled;
		SetButtonEnabledHelper(isEnabled);
	}
	
	/// <summary>
	/// Only assigns a name that exists in the atlas of this object's own sprite, so a missing
	/// variant leaves the current sprite unchanged.
	/// </summary>
	public void SetButtonSprite (string spriteName)
	{
		if (sprite != null && sprite.atlas != null && sprite.atlas.GetSprite(spriteName) != null)
		{
			button.normalSprite = spriteName;
		}
	}
	
	public void RemoveAnimator (string objectName)
	{
		// Once the animator is destroyed, OnClick no longer starts the pressed animation.
		if (animator != null)
		{
			Destroy(animator);
		}
	}
}
