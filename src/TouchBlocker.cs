/*
 * Blocks input by enabling a box collider while fading this object in, either until Hide is called
 * or for a set time. Show cancels any pending timed show first, so the newest call decides when
 * the blocker goes away.
 */
using UnityEngine;
using System.Collections;

public class TouchBlocker : MonoBehaviour
{

    private UnityEngine.Collider _theCollider;
    public UnityEngine.Collider theCollider
    {
        get
        {
            if(_theCollider == null)
            {
                // Looked up once and cached; the object is expected to carry a BoxCollider.
                _theCollider = GetComponent<BoxCollider>();
            }
            return _theCollider;
        }
    }

    Coroutine showRoutine;

    public void Hide()
    {
        HideHelper();
    }
    public void Show(float duration = 0, bool greyOut = true)
    {
        if(showRoutine!=null){
            StopCoroutine(showRoutine);
            showRoutine = null;
        }

        if(duration>0){
            showRoutine = StartCoroutine(ShowForTime(duration, greyOut));
        } else {
            ShowHelper(greyOut);
        }
    }

    void ShowHelper(bool greyOut){
        theCollider.enabled = true;
        // Without grey-out the alpha goes to 0.01, so the blocker is nearly invisible but its
        // collider still catches touches.
        TweenAlpha.Begin(gameObject, .3f, greyOut? 1:.01f);
    }

    void HideHelper(){
        theCollider.enabled = false;
        TweenAlpha.Begin(gameObject, .3f, 0);
    }

    IEnumerator ShowForTime(float duration, bool greyOut){
        ShowHelper(greyOut);
        yield return new WaitForSeconds(duration);
        HideHelper();
    }
}
