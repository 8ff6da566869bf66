/*
 * Runs a tap-driven meter on a UISlider. Each tap raises targetPercentage by 0.01, so 100 taps
 * fill it if nothing drains. After one second without taps the target drains at 0.5 per second.
 * Update eases the shown percentage toward the target and watches for it crossing 1 or 0. Crossing
 * 1 calls StartBoost and crossing 0 calls StopBoost. These start or stop the colour pulse and the
 * bonuses, and raise OnBoostStatusChanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoostBar : MonoBehaviour
{
	public delegate void delegateOnBoostStatusChanged(bool isBoost);

	public delegateOnBoostStatusChanged	OnBoostStatusChanged;

	private UISlider 	slider;
	private float		fallOffCounter;
	private float		targetPercentage;
	private float 		previousPercentage;

	/// <summary>
	/// At this rate a full target drains to empty in 2 seconds once fallOffDelay has run out.
	/// </summary>
	private float 		fallOffPerSecond 	= 0.5f;
	private float		fallOffDelay		= 1.00f;
	private float 		increasePerTap		= 0.01f;
	private Color		defaultColor		= new Color(255.0f/255.0f, 108.0f/255.0f, 3.0f/255.0f);

	public 	bool				isPaused;
	public 	bool				isBoost;

	private List<Bonus> 		bonuses 			= new List<Bonus>();
	/// <summary>
	/// Counts down from bonusRefreshDelay. Each time it drops below zero, RefreshBonus resets every
	/// bonus's durationRemaining and restarts the count.
	/// </summary>
	private float				bonusCounter;
	private float 				bonusRefreshDelay 	= 3.0f;
	private bool				isBonusActivated;

	[SerializeField] public float percentage
	{
		get
		{
			return slider.value;
		}
		set
		{
			slider.value = value;
		}
	}

	private void Start()
	{
		slider = GetComponent<UISlider>();
		slider.foregroundWidget.color = defaultColor;
		percentage = targetPercentage = 0;

        Singleton<TapController>.instance.OnTap += OnTap;
	}

	// BONUSES
	private void StartBonus()
	{
		// The flag makes a repeated start a no-op, so bonuses are not activated twice.
		if (isBonusActivated) return;
		isBonusActivated = true;
		bonusCounter = bonusRefreshDelay;
		foreach (Bonus bonus in bonuses)
		{
			bonus.durationRemaining = bonus.duration;
			bonus.Activate();
		}
	}
	private void StopBonus()
	{
		if (!isBonusActivated) return;
		isBonusActivated = false;
		foreach (Bonus bonus in bonuses)
		{
			bonus.Deactivate();
		}
	}
	private void RefreshBonus()
	{
		bonusCounter = bonusRefreshDelay;
		foreach (Bonus bonus in bonuses)
		{
			bonus.durationRemaining = bonus.duration;
		}
	}

    private void OnTap()
	{
		fallOffCounter = fallOffDelay;
		targetPercentage += increasePerTap;
	}

	private void Update()
    {
		// BONUS REFRESHING
		bonusCounter -= Time.deltaTime;
		// This countdown runs every frame, even while paused or not boosting.
		if (bonusCounter < 0)
		{
			RefreshBonus();
		}

		if (!isPaused)
		{
			// FALLOFF TIMER
			fallOffCounter -= Time.deltaTime;
			if (fallOffCounter < 0)
			{
				targetPercentage -= fallOffPerSecond * Time.deltaTime;
			}

			// LERP
			percentage = Mathf.Lerp(percentage, targetPercentage, 10.0f*Time.deltaTime);

			// CAP AND CLAMP
			targetPercentage = Mathf.Clamp(targetPercentage, 0.0f, 1.0f);
			// Both values are clamped so the edge checks below compare against exact bounds.
			percentage = Mathf.Clamp(percentage, 0.0f, 1.0f);

			// LERP IS EVENTUALLY INACCURATE, USE PREVIOUS PERCENTAGE TRICK TO ENSURE LOGIC IS SOUND
			if (percentage >= 1.0f && previousPercentage < 1.0f)
			{
				StartBoost();
			}
			else if (percentage <= 0.0f && previousPercentage > 0.0f)
			{
				StopBoost();
			}
			previousPercentage = percentage;
		}
    }

	// ANIMATE BOOOOOOOOST!!!!!!
	private IEnumerator AnimateBoost()
	{
		float dt = 1.0f;

		// isBoost is checked once per full cycle, so after StopBoost the current pulse finishes,
		// up to dt, before the colour is reset.
		while (isBoost)
		{
			TweenColor.Begin(slider.foregroundWidget.gameObject, dt/2.0f, new Color(2.0f/255.0f, 225.0f/255.0f, 217.0f/255.0f)).method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(dt/2.0f);

			TweenColor.Begin(slider.foregroundWidget.gameObject, dt/2.0f, defaultColor).method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(dt/2.0f);
		}
		slider.foregroundWidget.color = defaultColor;

		yield return null;
	}
    public void StartBoost()
    {
		if (isBoost) return;
        isBoost = true;
		// The pulse is stopped by name before it is restarted, so only one colour pulse runs at a
		// time.
		StopCoroutine("AnimateBoost");
		StartCoroutine("AnimateBoost");
		StartBonus();

		if (OnBoostStatusChanged != null) OnBoostStatusChanged(true);
    }

    public void StopBoost()
    {
		if (!isBoost) return;
		isBoost = false;
		StopBonus();

		if (OnBoostStatusChanged != null) OnBoostStatusChanged(false);
    }

	public Vector3 FillPosition()
	{
		float left = slider.foregroundWidget.worldCorners[0].x;
		float right = slider.foregroundWidget.worldCorners[3].x;
		Vector3 center = slider.foregroundWidget.worldCenter;
		// Returns the world point at the fill edge: the widget's centre plus width * (percentage -
		// 0.5). A percentage of 0 gives the left edge, 1 the right edge, and 0.75 a quarter width
		// right of centre.
		return center + new Vector3((right-left)*(percentage - 0.5f), 0, 0);
	}
}
