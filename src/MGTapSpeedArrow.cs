/*
 * Flashes a direction arrow. Start makes the on sprite transparent at once. Show then fades it in
 * and out three times over dt seconds, with each fade taking dt/6, so a 1.5-second warning gives
 * 0.25-second fades.
 */
using UnityEngine;
using System.Collections;

public class MGTapSpeedArrow : MonoBehaviour
{
    public SpriteRenderer on;
    public SpriteRenderer off;

    public void Show(float dt) {
        StartCoroutine(AnimationFadingHelper(dt));
    }

    void Start() {
        GameObject go = on.gameObject;
        TweenAlpha.Begin(go, 0, 0).method = UITweener.Method.EaseInOut;
    }

    System.Collections.IEnumerator AnimationFadingHelper(float dt) {
        float alpha1 = 1f;
        float alpha2 = 0f;
        int times = 3;
        float t = dt / (2*times);

        var go = on.gameObject;

        for (int i = 0; i < times; ++i) {
            TweenAlpha.Begin(go, t, alpha1).method = UITweener.Method.EaseInOut; ;
            yield return new WaitForSeconds(t);

            TweenAlpha.Begin(go, t, alpha2).method = UITweener.Method.EaseInOut; ;
            yield return new WaitForSeconds(t);
        }

        yield return null;
    }

}
