/*
 * Shows the running score, the combo multiplier and the zone feedback. AddScore raises a target
 * that Update eases the displayed total toward each frame. SetScore jumps to a final value and
 * stops that easing, so later AddScore calls no longer show. SetState maps a zone to a word and a
 * colour, and SetMultiplier shows "xN Combo" only above 1. On brightens a sprite and then settles
 * it at 0.7 alpha; Off dims it to 0.3.
 */
using System.Collections;
using UnityEngine;

public class MGTapSpeedScoreDisplay : MonoBehaviour {
    public UILabel total;
    public UILabel multiplier;
    public UILabel combo;
    public UILabel word;

    public SpriteRenderer spriteFeedback;
    public SpriteRenderer spriteCombo;

    private float totalScore;
    private float totalScoreCurrent;

    [SerializeField] private string[] stateStrings;
    private Vector3 startPosition;
    /// <summary>
    /// The colours are indexed by BarZone Zone1 to Zone4; stateStrings needs at least four entries
    /// for the same reason.
    /// </summary>
    private Color[] stateColors = new Color[] {
        new Color(55f/255f,193f/255f,255f/255f),
        new Color(23f/255f,199f/255f,23f/255f),
        new Color(214f/255f,20f/255f,139f/255f),
        new Color(255f/255f,192f/255f,3f/255f),
    };
    private bool isFinished;

    void Start() {
        total.text = combo.text = multiplier.text = word.text = string.Empty;

        Off(spriteFeedback.gameObject);
        Off(spriteCombo.gameObject);
    }

    public void Begin() {
        updateScoreString();
    }

    public void SetState(MGTapSpeedBar.BarZone state) {
        if(state == MGTapSpeedBar.BarZone.None) {
            word.text = string.Empty;
            TweenColor.Begin(spriteFeedback.gameObject, 0.2f, Color.white);
            Off(spriteFeedback.gameObject);
        } else {
            // None is handled above, so the index here is 0 to 3.
            word.text = stateStrings[(int)state];
            PYAnimationFramework.instance.Blink(word.gameObject, 0.2f, Vector3.one * 1.1f);
            TweenColor.Begin(spriteFeedback.gameObject, 0.2f, stateColors[(int)state]);
            On(spriteFeedback.gameObject);
        }
    }

    public void AddScore(float score) {
        totalScore += score;
    }

    public void SetScore(float score) {
        // Both values are set together, so the display shows the final score at once with no
        // easing.
        totalScore = totalScoreCurrent = score;
        updateScoreString();
        isFinished = true;
    }

    void updateScoreString() {
        total.text = totalScoreCurrent.ToString("F0");
    }

    void Update() {
        if(isFinished) {
            return;
        }

        float s = totalScoreCurrent;
        // Each frame closes 8·deltaTime of the remaining gap, about 13% at 60 fps. Going from 0
        // toward 1000, the first frame shows 133.
        totalScoreCurrent = Mathf.Lerp(totalScoreCurrent,totalScore,8f*Time.deltaTime);
        if(s != totalScoreCurrent) {
            updateScoreString();
        }
    }

    public void SetMultiplier(float m) {

        // F0 rounds the multiplier, so 2.6 shows as "x3".
        multiplier.text = (m > 1f)?"x" + m.ToString("F0"):string.Empty;
        combo.text = (m > 1f)?"Combo":string.Empty;

        // Both labels blink even when m ≤ 1 and their text is empty.
        PYAnimationFramework.instance.Blink(multiplier.gameObject, 0.2f, Vector3.one * 1.1f);
        PYAnimationFramework.instance.Blink(combo.gameObject, 0.2f, Vector3.one * 1.1f);
        if(m > 1f) {
            On(spriteCombo.gameObject);
        } else {
            Off(spriteCombo.gameObject);
        }
    }

    private void On(GameObject obj) {
        // OnHelper issues its 0.7 tween 0.2 s later, so an Off called within that window is
        // overtaken by it.
        StartCoroutine(OnHelper(obj));
    }

    IEnumerator OnHelper(GameObject obj) {
        TweenAlpha.Begin(obj, 0.2f, 1f);
        yield return new WaitForSeconds(0.2f);
        TweenAlpha.Begin(obj, 0.2f, 0.7f);
        yield return new WaitForSeconds(0.2f);
    }

    private void Off(GameObject obj) {
        TweenAlpha.Begin(obj, 0.2f, 0.3f);
    }
}
