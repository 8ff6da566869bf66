using UnityEngine;
using System.Collections.Generic;

public class Bonus : Item
{
	//The kind of bonus
	public BonusManager.BonusType type;
	
	//How many seconds the bonus should last for, after being activated
	//If duration is 0 or below, then bonus is forever
	public float duration;
	
	//Expression for the bonus value calculation
	public string valueExpression;

	//List of values to use for the bonus
	//The first value is the main value of the bonus
	[SerializeField] List<float> values = new List<float>();

	//List of human readable values strings
	[SerializeField] List<string> valueStrings = new List<string>();

	public string _description;

	//Value multiplier set when the bonus is activated
	public float multiplier = 1.0f;

	//How much time the bonus has left if activated
	public float durationRemaining;
	
	//used to record whether or not the bonus is active
	public bool _isActive = false;
	
	//(bonus, multiplier)
	public delegate void delegateActivate(Bonus bonus, float multiplier);
	public delegateActivate onActivate;
	
	public delegate void delegateDeactivate(Bonus bonus, float multiplier);
	public delegateDeactivate onDeactivate;

	//Value Property
	public float value
	{
		get
		{
			// With no values, reads give 1 and writes are ignored.
			if (values.Count > 0)
				return values[0];
			else
				return 1.0f;
		}
		
		set
		{
			if (values.Count > 0)
				values[0] = value;
		}
	}

	//Value String Property
	public string valueString
	{
		get
		{
			if (valueStrings.Count > 0)
				return valueStrings[0];
			else
				return string.Empty;
		}
	}

	//Adds a new value to the value list of this bonus
	//Also turns a string into a valid value float
	public void AddValue(string value) 
	{
		if (string.IsNullOrEmpty(value))
			return;
		
		float val;
		// If parsing fails, val stays 0 and the text is still stored, so values and valueStrings
		// keep matching indices.
		float.TryParse(value, out val);
		// Infinite parse results become the largest finite float of the same sign.
		val = Mathf.Clamp(val, float.MinValue, float.MaxValue);
		
		valueStrings.Add(value);
		values.Add(val);
	}

	//Description Property
	//replaces macros with text data
	public string description
	{
		get
		{
			return Macro.DescriptionString(_description, this, 0);
		}

		set 
		{
			_description = value;
		}
	}
	public bool isActive
	{
		// A permanent bonus (duration 0 or below) never reports active, even after Activate.
		get { return _isActive && duration > 0.0f; }
	}
	
	//activate the bonus if not already active
	//optionally you may specify the multiplier value of the activated bonus
	public bool Activate(float valueMultiplier = 1.0f, float durationMultiplier = 1.0f, bool forceActivate = false)
	{
		//Check if already active, then return false
		if(_isActive && duration > 0.0f && !forceActivate)
			return false;

		//Activate bonus
		_isActive = true;
		// For example, duration 60 with durationMultiplier 1.5 gives 90 seconds.
		durationRemaining = duration * durationMultiplier;
		multiplier = valueMultiplier;

		//Send bonus activate event with multiplier
		if (onActivate != null)
			onActivate(this, multiplier);

		return true;
	}

	void Update()
	{
		updateDuration(Time.deltaTime);
	}
	
	//decrement duration remaining as long as it is active
	//if duration remaining runs out, then deactivate
	void updateDuration(float dt)
	{
		if (_isActive && duration > 0.0f)
		{
			// time is consumed in steps of at most minStep
			const float minStep = 0.02f;
			while (dt > 0.0f)
			{
				// Time left over after durationRemaining reaches zero is dropped. If dt is used up
				// exactly as it reaches zero, deactivation waits for the next call.
				if (durationRemaining > 0.0f)
				{
					float dtChunk = (dt < minStep) ? dt : minStep;
					dt -= dtChunk;
					durationRemaining -= dtChunk;
				}
				else
				{
					Deactivate();
					print("Bonus: " + type + " deactivated after " + duration + " seconds");
					break;
				}
			}
		}
	}
	
	//Decrements duration by dt
	public void UpdateOfflineDuration(float dt)
	{
		updateDuration(dt);
	}

	public bool Deactivate()
	{
		//check if not active and then return false
		if(!_isActive && duration > 0.0f)
			return false;
		
		_isActive = false;
		
		//send bonus deactivate event with multiplier
		if (onDeactivate != null)
			onDeactivate(this, multiplier);
		
		return true;
	}
}
