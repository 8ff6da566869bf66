/*
 * Holds one forced tutorial step, set in the inspector or through AddValue: its type, the raw
 * value strings and their parsed floats in parallel lists, plus menu stack, skip and group data.
 * value and valueString read the first entries, defaulting to -1 and empty. hasPopUp checks the
 * first string for either spelling of popup. AddValue ignores empty input and keeps text that
 * fails to parse, with 0 as its float.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TutorialForcedAction : MonoBehaviour
{
	[SerializeField]
	TutorialForcedManager.TutorialForcedType _type;

	public TutorialForcedManager.TutorialForcedType type
	{
		get
		{
			return _type;
		}
		set
		{
			_type = value;
		}
	}

	[SerializeField]
	List<float> values = new List<float>();

	[SerializeField]
	List<string> valueStrings = new List<string>();

	public float value
	{
		get
		{
			if (values.Count > 0)
			{
				return values[0];
			}
			return -1;
		}
	}

	public string valueString
	{
		get
		{
			if (valueStrings.Count > 0)
			{
				return valueStrings[0];
			}
			return string.Empty;
		}
	}

	public bool hasPopUp
	{
		get
		{
			return valueString.Contains("popup") || valueString.Contains("PopUp");
		}
	}

	public Stack<TutorialForcedManager.UIData> menuStack;
	public string menuStackString;

	public int skipValue;

	public int group;

	public void AddValue(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return;
		}

		float valueF;

		float.TryParse(value, out valueF);

		valueF = Mathf.Clamp(valueF, float.MinValue, float.MaxValue);

		valueStrings.Add(value);
		values.Add(valueF);
	}
}
