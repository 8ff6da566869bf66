/*
 * Shows a tutorial message at one of three preset positions and hides it either on request or
 * after an optional timer. ShowTutorialText preloads if needed, places the object, sets the label
 * text and calls the base OnShow. A positive duration starts a coroutine that hides the text and
 * then runs onFinish. The isTutorialShown flag keeps HideTutorialText from calling OnHide again
 * when nothing is shown.
 */
using System.Collections;
using UnityEngine;

public class TutorialForcedInfo : MISARENPopUp
{
    public enum TutorialForcedInfoPosition
    {
        Bottom,
        Middle,
        Top
    }

    public UILabel description;
    public bool isTutorialShown;
    Coroutine hideRoutine;

    /// <summary>
    /// Indexed by the enum's order: Bottom at y -945, Middle at -825 and Top at 545, all in local
    /// space.
    /// </summary>
    private Vector3[] positions = new Vector3[]
    {
        new Vector3(0.0f, -945.0f, 0.0f),
        new Vector3(0.0f, -825.0f, 0.0f),
        new Vector3(0.0f, 545.0f, 0.0f),
    };

    private void SetPosition(TutorialForcedInfoPosition type)
    {
        this.gameObject.transform.localPosition = positions[(int)type];
    }

    public void ShowTutorialText(string text, float duration = -1.0f, TutorialForcedInfoPosition positionType = TutorialForcedInfoPosition.Top, System.Action onFinish = null)
    {
        // Null or empty text hides any current message instead of showing a blank one.
        if (string.IsNullOrEmpty(text))
        {
            HideTutorialText();
            return;
        }
        
        if (!this.didPreload)
        {
            this.Preload();
        }
        this.isTutorialShown = true;
        SetPosition(positionType);
        this.description.GetComponent<PYLabel>().SetText(text, true);
        OnShow();

        // An earlier timer would hide this text and run its own onFinish.
        if (hideRoutine != null)
        {
            StopCoroutine(hideRoutine);
        }
        // A duration of zero or less, such as the default -1, starts no timer, so the text stays
        // until hidden.
        if (duration > 0.0f)
        {
            hideRoutine = StartCoroutine(HideAfterTime(duration, onFinish));
        }
    }

    public void HideTutorialText()
    {
        if (!this.isTutorialShown)
        {
            return;
        }
        this.isTutorialShown = false;
        this.HideText();
    }

    void HideText()
    {
        OnHide();
    }

    private IEnumerator HideAfterTime(float duration, System.Action onFinish)
    {
        yield return new WaitForSeconds(duration);
        // onFinish still runs if the text was already hidden before the wait ended.
        HideTutorialText();
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
