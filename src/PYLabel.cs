/*
 * Drives a UILabel's text. It localizes keys and remembers the key and any format arguments, so
 * Localization.onLocalize can redraw the text in a new language. It can also act as a value label:
 * values arrive from ScrollValue or a GameValueManager subscription and mark the label dirty.
 * Update then renders the latest value while the object is active, either as a counter scrolling
 * from the old value or as a time string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PYLabel : MonoBehaviour
{
	public delegate void delegateOnLocalize (PYLabel label);
	
	public UILabel label;
	
	private bool isValueLabel
	{
		get { return _isValueLabel; }
		set
		{
			if (_isValueLabel != value)
			{
				_isValueLabel = value;
			}
		}
	}
	
	private bool _isValueLabel;
	private bool isDirty;
	private bool isTimeLabel;
	private float currentValue;
	private float newValue;
	private GameValueManager.GameValueType valueType;
	private string rawText;
	private bool isFormatted;
	/// <summary>
	/// Arguments of the last formatted SetText; Localize replays them together with rawText.
	/// </summary>
	private object[] formatArgs;
	
	private delegateOnLocalize OnLocalize;
	
	void Awake ()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}
		
		Localization.onLocalize += Localize;
	}
	
	void OnDestroy ()
	{
		Localization.onLocalize -= Localize;
	}
	
	void Update ()
	{
		// Dirty values wait while the object is inactive and are drawn once it becomes active,
		// skipping any intermediate values.
		if (isDirty && isValueLabel && gameObject.activeInHierarchy)
		{
			UpdateValueLabel();
		}
	}
	
	void UpdateValueLabel ()
	{
		if (isTimeLabel)
		{
			SetTime((int)newValue);
		}
		else
		{
			OnScrollValue(newValue, currentValue, 0.3f);
		}
		
		currentValue = newValue;
		isDirty = false;
	}
	
	void OnScrollValue (float value, float startValue = 0, float duration = 0.3f)
	{
		StartCoroutine (ScrollValueHelper(label, value, startValue, duration));
	}
	
	IEnumerator ScrollValueHelper (UILabel label, float value, float startValue, float duration)
	{
		// Changes of one or less jump straight to the final text. Otherwise t advances by unscaled
		// frame time over duration, about 0.056 per frame at 60 fps with 0.3 s. A scroll from 10
		// to 50 therefore takes about 18 frames and shows the truncated integers in between.
		if (Mathf.Abs(value - startValue) > 1)
		{		
			float t = 0;
			float v = startValue;
			float c = v;
			
			while (t < 1)
			{
				float df = Time.unscaledDeltaTime;
				t = Mathf.Clamp01(t + df / duration);
				v = Mathf.Lerp(startValue, value, t);
				
				if (c != v)
				{
					c = v;
					SetText(((int)c).ToString(), false);
				}
				yield return null;
			}
		}
		
		SetText(((int)value).ToString(), false);
	}
	
	/// <summary>
	/// Only records the values. Update starts the scroll on a later frame while the object is
	/// active.
	/// </summary>
	public void ScrollValue (float value, float startValue = 0, float duration = 0.3f)
	{
		isValueLabel = true;
		currentValue = startValue;
		newValue = value;
		isDirty = true;
	}
	
	public void SetValueType (GameValueManager.GameValueType type, bool isTimeValue = false)
	{
		isValueLabel = true;
		valueType = type;
		currentValue = newValue = Singleton<GameValueManager>.instance.GetValue(type);
		isTimeLabel = isTimeValue;
		
		// Each matching change stores the newest value and marks the label dirty, so only the
		// latest value before the next Update is drawn.
		Singleton<GameValueManager>.instance.OnValueChanged += (GameValueManager.GameValueType t, float v) => {
			if (t == valueType)
			{
				newValue = v;
				isDirty = true;
			}
		};
		
		isDirty = true;
	}
	
	public void SetValue (float value)
	{
		currentValue = newValue = value;
		SetText(value.ToString("F0"), false);
	}
	
	public void SetTime (int timeInSeconds)
	{
		isTimeLabel = true;
		
		string timeString = string.Empty;
		string hours = Localization.Get("HOURS");
		string mins = Localization.Get("MIN");
		string sec = Localization.Get("SEC");
		// From 3600 seconds on, the format uses placeholders 0 and 1 with the hour and minute
		// words. Below that it uses placeholders 1 and 2 with the minute and second words.
		if( timeInSeconds >= 3600 )
			timeString  = PYMath.TimeString(timeInSeconds, "{0:D2}"+hours+" {1:D2}"+mins);
		else
			timeString  = PYMath.TimeString(timeInSeconds, "{1:D2}"+mins+" {2:D2}"+sec);
		
		SetText(timeString, false);
	}
	
	public void SetText (string text, bool localize = true)
	{
		isFormatted = false;
		
		if (string.IsNullOrEmpty(text))
		{
			label.text = string.Empty;
		}
		else if (localize && Localization.dictionary.ContainsKey(text))
		{
			rawText = text;
			label.text = Localization.Get(text);
		}
		else
		{
			label.text = text;
		}
	}
	
	public void SetText (string format, object[] args, bool localize = true)
	{
		isFormatted = true;
		
		rawText = format;
		formatArgs = args;
		
		var sargs = new List<string>();
		
		foreach (object o in args)
		{
			var s = o.ToString();
			if (localize)
			{
				// Each argument is converted with ToString and replaced by its translation when it
				// is a dictionary key.
				sargs.Add(Localization.dictionary.ContainsKey(s) ? Localization.Get(s) : s);
			}
			else
			{
				sargs.Add(s);
			}
		}
		
		label.text = string.Format(format, sargs.ToArray());
	}
	
	public void SetOnLocalize (delegateOnLocalize OnLocalize)
	{
		this.OnLocalize = OnLocalize;
		if (this.OnLocalize != null)
		{
			// Called once immediately, and again on every Localize.
			this.OnLocalize(this);
		}
	}
	
	public void Localize ()
	{
		if (!string.IsNullOrEmpty(rawText))
		{
			if (isFormatted)
			{
				
				SetText(rawText, formatArgs);
			}
			else
			{
				SetText(rawText);
			}
		}
		
		if (OnLocalize != null)
		{
			OnLocalize(this);
		}
	}
}
