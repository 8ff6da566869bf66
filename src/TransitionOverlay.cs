/*
 * Slides an overlay from x=2000 to x=-2000 while playing a sound. It calls onCenter halfway
 * through and onFinish at the end, then hides the overlay.
 */
using System;
using System.Collections;
using UnityEngine;

public class TransitionOverlay : MonoBehaviour {

    public void Animate(Action onCenter=null, Action onFinish=null) {
        Singleton<PYAudioController>.instance.GetSoundEffect("minigame_transition_sound").Play();
        gameObject.SetActive(true);
        gameObject.transform.localPosition = new Vector3(2000f,0f,0f);
        StartCoroutine(AnimateHelper(onCenter, onFinish));

        print("transition");
    }

    IEnumerator AnimateHelper(Action onCenter, Action onFinish) {
        // Base animation
        float dt = 1f/Time.timeScale;
        TweenPosition.Begin(gameObject, dt, new Vector3(-2000f,0f,0f));

        yield return new WaitForSeconds(dt/2f);
        // onCenter runs at the halfway point, when the overlay is passing the centre.
        if(onCenter != null) {
            onCenter();
        }

        // finish
        yield return new WaitForSeconds(dt/2f);

        // callback
        if(onFinish != null) {
            onFinish();
        }

        // hide
        gameObject.SetActive(false);
    }
}
