/*
 * Periodically dims every Light on this object and its direct children by shrinking their range
 * and restoring it, with randomized timing and depth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightBulb : MonoBehaviour {

    float flickerCounter = 0;

    public float interval = 2;
    public float amount = 0.5f;
    public float duration = 2;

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
        // A random start between 0 and interval keeps several bulbs from flickering in step.
        flickerCounter = interval * UnityEngine.Random.Range(0f, 1f);
    }

    void Update() {
        flickerCounter -= Time.deltaTime;
        if (flickerCounter < 0) {
            // The next flicker comes after 0.8 to 1.25 times interval; e.g. interval 2 gives 1.6
            // to 2.5 seconds.
            flickerCounter = interval * UnityEngine.Random.Range(0.8f, 1.25f);
            Flicker();
        }
    }

    void Flicker() {
        StartCoroutine(FlickerHelper());
    }

    IEnumerator FlickerHelper() {
        // One factor per flicker is shared by both passes so the second can undo the first.
        float val = amount * UnityEngine.Random.Range(0.8f, 1.25f);
        // Lights fade one after another, each over duration seconds, not all at once.
        foreach (var light in lights) {
            float elapsedTime = 0;
            float start = light.range;
            float end = light.range * val;
            while (elapsedTime < duration) {
                light.range = Mathf.Lerp(start, end, elapsedTime / duration);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            light.range = end;
        }
        yield return new WaitForSeconds(duration);
        foreach (var light in lights) {
            float elapsedTime = 0;
            float start = light.range;
            // Dividing by the same val restores the range: 10 times 0.5 gives 5, and 5 divided by
            // 0.5 gives 10.
            float end = light.range / val;
            while (elapsedTime < duration) {
                light.range = Mathf.Lerp(start, end, elapsedTime / duration);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            light.range = end;
        }
        yield return new WaitForSeconds(duration);
    }

}
