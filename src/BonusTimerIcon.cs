/*
 * Shows one icon for a set of active bonuses and animates it according to the bonus that runs out
 * first. AddBonus and RemoveBonus update the shared bonuses list, then pick the entry with the
 * smallest remaining time into the bonus property. Setting that property starts a looping orange
 * pulse for bonuses without a duration, or stops it otherwise. While the icon is shown, Update
 * drains the radial timer sprite and switches a red pulse and scale throb on or off around the
 * five-second mark.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class BonusTimerIcon : MonoBehaviour {
    public UISprite sprite;
    public UILabel labelMultiplier;

    public UISprite spriteTimer;
    public UISprite spriteMask;

    /// <summary>
    /// Backing field for the bonus property; assign through the property so the boost animation
    /// state follows it.
    /// </summary>
    private Bonus _bonus;
    private Color defaultColor;

    /// <summary>
    /// Guards RunningOut and StopRunningOut so their coroutines and reset tweens run only on a real
    /// state change, not on every frame that calls them.
    /// </summary>
    private bool isRunningOut;
    private bool isShow;

    /// <summary>
    /// A bonus whose duration is zero or less is treated as untimed and gets the endless boost
    /// pulse; a timed bonus or null stops it and restores the timer color.
    /// </summary>
    Bonus bonus {
        get { return _bonus; }
        set {
            _bonus = value;
            if (bonus != null && bonus.duration <= 0f) {
                Boost();
            } else {
                StopBoost();
            }
        }
    }

    void Awake() {
        defaultColor = spriteTimer.color;
    }

    /// <summary>
    /// Stops both helpers before starting one, so a show that interrupts a hide does not leave two
    /// bounce animations fighting over the scale. StopCoroutine by name only affects coroutines
    /// started by name, which is why every start here also uses a string.
    /// </summary>
    public void Show() {

        spriteTimer.color = defaultColor;

        gameObject.SetActive(true);
        isShow = true;
        StopCoroutine("HideHelper");
        StopCoroutine("ShowHelper");

        StartCoroutine("ShowHelper");

    }

    /// <summary>
    /// The object is activated even while hiding so the shrink bounce can still run on it. The
    /// running-out throb is stopped first so its scale tween does not override the bounce.
    /// </summary>
    public void Hide() {

        gameObject.SetActive(true);
        isShow = false;
        StopRunningOut();
        StopCoroutine("HideHelper");
        StopCoroutine("ShowHelper");
        StartCoroutine("HideHelper");
    }

    /// <summary>
    /// Bounces from 1.3 down to 0.01 scale over 0.3 s, which leaves the icon nearly invisible but
    /// still active.
    /// </summary>
    IEnumerator HideHelper() {
        SingletonPersistant<PYAnimationFramework>.instance.Bounce(
            gameObject, 0.3f, Vector3.one*1.3f, Vector3.one*0.01f, 3);
        yield return null;
    }

    IEnumerator ShowHelper() {
        SingletonPersistant<PYAnimationFramework>.instance.Bounce(
            gameObject, 0.3f, Vector3.one * 1.3f, Vector3.one * 1f, 3);
        yield return null;
    }

    void Boost() {
        StopCoroutine("AnimateBoost");
        StartCoroutine("AnimateBoost");
    }

    void StopBoost() {
        StopCoroutine("AnimateBoost");
        spriteTimer.color = defaultColor;
    }

    /// <summary>
    /// Each half cycle lasts dt / 2 = 0.5 s, so the color goes to orange and back once per second
    /// until StopBoost stops it.
    /// </summary>
    IEnumerator AnimateBoost() {
        float dt = 1f;
        while (true) {
            TweenColor.Begin(spriteTimer.gameObject, dt / 2f, new Color(
                1f,
                0.42352942f,
                0.011764706f
                )).method = UITweener.Method.EaseInOut;

            yield return new WaitForSeconds(dt / 2f);

            TweenColor.Begin(spriteTimer.gameObject, dt / 2f, defaultColor).method = UITweener.Method.EaseInOut;

            yield return new WaitForSeconds(dt / 2f);
        }
    }

    /// <summary>
    /// Starts the scale and color loops together so they pulse in step on the same one-second
    /// cycle.
    /// </summary>
    void RunningOut() {
        if (isRunningOut) {
            return;
        }

        isRunningOut = true;
        StopCoroutine("RunningOutScale");
        StopCoroutine("RunningOutColor");

        StartCoroutine("RunningOutScale");
        StartCoroutine("RunningOutColor");
    }

    void StopRunningOut() {
        if (!isRunningOut) {
            return;
        }

        isRunningOut = false;
        StopCoroutine("RunningOutScale");
        StopCoroutine("RunningOutColor");

        // Zero-length tweens snap the color and scale back at once, so a stopped pulse never
        // leaves the icon red or enlarged.
        TweenColor.Begin(gameObject, 0f, Constants.UI_COLOR_WHITE);
        TweenScale.Begin(gameObject, 0f, Vector3.one * 1);
    }

    /// <summary>
    /// The red target keeps 0.8 alpha, so each half-second pulse also fades the icon slightly
    /// before it returns to white.
    /// </summary>
    IEnumerator RunningOutColor() {
        float dt = 1f;
        while (true) {
            Color color = Constants.UI_COLOR_RED;
            color.a = 0.8f;
            TweenColor.Begin(gameObject, dt / 2f, color).method = UITweener.Method.EaseInOut;

            yield return new WaitForSeconds(dt / 2f);

            TweenColor.Begin(gameObject, dt / 2f, Constants.UI_COLOR_WHITE).method = UITweener.Method.EaseInOut;

            yield return new WaitForSeconds(dt / 2f);
        }
    }

    IEnumerator RunningOutScale() {
        float dt = 1f;
        while (true) {

            TweenScale.Begin(gameObject, dt / 2f, Vector3.one * 1.1f).method = UITweener.Method.EaseInOut;

            yield return new WaitForSeconds(dt / 2f);

            TweenScale.Begin(gameObject, dt / 2f, Vector3.one * 1).method = UITweener.Method.EaseInOut;

            yield return new WaitForSeconds(dt / 2f);
        }
    }

    /// <summary>
    /// Every bonus currently tracked; the icon displays only the one with the least time remaining.
    /// </summary>
    [SerializeField]
    public List<Bonus> bonuses = new List<Bonus>();

    void Update() {
        // Untimed bonuses (duration 0) are skipped here, which also avoids dividing by zero in the
        // fill calculation.
        if (isShow && bonus != null && bonus.duration > 0) {
            // For example, 15 s remaining of a 60 s bonus gives a fill of 0.25.
            spriteTimer.fillAmount = bonus.durationRemaining / bonus.duration;

            // Called every frame; the isRunningOut guard turns the repeated calls into a single
            // start or stop.
            if (bonus.durationRemaining <= 5f) {
                RunningOut();
            } else {
                StopRunningOut();
            }
        }
    }

    /// <summary>
    /// The new bonus joins the list before the scan, so it can itself become the displayed one if
    /// it has the least time remaining.
    /// </summary>
    public void AddBonus(Bonus theBonus) {
        bonuses.Add(theBonus);

        float lowestDuration = float.MaxValue;
        Bonus lowestDurationBonus = null;
        foreach (Bonus candidate in bonuses) {
            // The strict comparison keeps the earliest entry on ties. With remaining times 30, 10
            // and 10, the first 10 s bonus wins.
            if (candidate.durationRemaining < lowestDuration) {
                lowestDurationBonus = candidate;
                lowestDuration = candidate.durationRemaining;
            }
        }

        bonus = lowestDurationBonus;

    }

    /// <summary>
    /// When the list becomes empty, the scan yields null, and the property setter then stops the
    /// boost pulse.
    /// </summary>
    public void RemoveBonus(Bonus theBonus) {
        bonuses.Remove(theBonus);

        float lowestDuration = float.MaxValue;
        Bonus lowestDurationBonus = null;
        foreach (Bonus candidate in bonuses) {
            if (candidate.durationRemaining < lowestDuration) {
                lowestDurationBonus = candidate;
                lowestDuration = candidate.durationRemaining;
            }
        }

        bonus = lowestDurationBonus;
		print(string.Format("Remove bonus: {0}, {1}", theBonus, bonus));
    }
}
