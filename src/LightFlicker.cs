/*
 * Makes every Light on this object and its direct children flicker at randomized intervals by
 * dipping their intensity and restoring it, one or more times per event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightFlicker : MonoBehaviour {

    float flickerCounter = 0;

    public float amount = 0.3f;
    public float interval = 10;
    public float flickerTime = 0.1f;
    public int maxTimes = 1;

    List<Light> lights = new List<Light>();

    void Start() {
        Light light = GetComponent<Light>();
        if (light != null) {
            lights.Add(light);
        }
        foreach (Transform child in transform) {
            light = child.GetComponent<Light>();
            if (light != null) {
                lights.Add(light);
            }
        }
        // A random initial delay keeps several instances out of step.
        flickerCounter = interval * UnityEngine.Random.Range(0f, 1f);
    }

    void Update() {
        flickerCounter -= Time.deltaTime;
        if (flickerCounter < 0) {
            // Interval 10 schedules the next flicker 8 to 12.5 seconds later.
            flickerCounter = interval * UnityEngine.Random.Range(0.8f, 1.25f);
            Flicker();
        }
    }

    void Flicker() {
        StartCoroutine(FlickerHelper());
    }

    IEnumerator FlickerHelper() {
        float val = amount * UnityEngine.Random.Range(0.8f, 1.25f);
        // Integer Random.Range excludes its maximum, so maxTimes 3 gives 1 or 2 dips, and maxTimes
        // 1 gives 1.
        int times = UnityEngine.Random.Range(1, maxTimes);
        for (int i = 0; i < times; i++) {
            foreach (var light in lights) {
                float elapsedTime = 0;
                float start = light.intensity;
                // Each light in turn moves to val times its intensity over flickerTime; amount 0.3
                // takes an intensity of 1 to between 0.24 and 0.375.
                float end = light.intensity * val;
                while (elapsedTime < flickerTime) {
                    light.intensity = Mathf.Lerp(start, end, elapsedTime / flickerTime);
                    elapsedTime += Time.deltaTime;
                    yield return null;
                }
                light.intensity = end;
            }
            yield return new WaitForSeconds(flickerTime);
            foreach (var light in lights) {
                float elapsedTime = 0;
                float start = light.intensity;
                // Dividing by the same val returns each intensity to where this dip began, up to
                // float rounding.
                float end = light.intensity / val;
                while (elapsedTime < flickerTime) {
                    light.intensity = Mathf.Lerp(start, end, elapsedTime / flickerTime);
                    elapsedTime += Time.deltaTime;
                    yield return null;
                }
                light.intensity = end;
            }
            yield return new WaitForSeconds(flickerTime);
        }
    }

}
