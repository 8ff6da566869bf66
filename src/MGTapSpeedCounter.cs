/*
 * Counts down on a label once per second, blinking it and playing a tick sound each time. It then
 * clears the label and calls onFinish. Passing 3 shows 3, 2, 1 over three seconds; 0 or less skips
 * straight to clearing and the callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class MGTapSpeedCounter : MonoBehaviour {
    public UILabel label;

    private int seconds;
    private float counter;

    public void CountDown(int seconds, Action onFinish=null) {
        StartCoroutine(CountDownHelper(seconds, onFinish));
    }

    IEnumerator CountDownHelper(int seconds, Action onFinish=null) {
        for(int i=seconds; i>=1; --i) {
            label.text = i.ToString();
            PYAnimationFramework.instance.Blink(label.gameObject, 0.2f, Vector3.one * 1.1f);
            Singleton<PYAudioController>.instance.GetSoundEffect("minigame_countdown_1st_2nd").Play();
            yield return new WaitForSeconds(1f);
        }
        
        label.text = string.Empty;

        // callback
        if(onFinish != null) {
            onFinish();
        }
        yield return null;
    }
}
