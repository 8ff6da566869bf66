/*
 * Shows a frames-per-second readout on the scene's first Canvas by averaging per-frame rates over
 * half-second windows, writing to an existing or newly created label.
 */
using UnityEngine;

public class FPS : MonoBehaviour {

    string fpsString = "";
    float updateInterval = 0.5f;
    float accum = 0;
    int frames = 0;
    float timeleft;
    Canvas canvas;
    UnityEngine.UI.Text label;
    
    void Start() {
        canvas = FindObjectOfType<Canvas>();
        string name = "FPSLabel";
        if (canvas != null) {
            Transform obj = canvas.transform.FindChild(name);
            if (obj == null) {
                obj = Macro.InstantiatePrefab("UIOther/FPSLabel", canvas.gameObject).transform;
                obj.localScale = Vector3.one;
                obj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }
            obj.name = name;
            label = obj.GetComponent<UnityEngine.UI.Text>();
        }
        timeleft = updateInterval;
    }

    void Update() {
        // Counts down in scaled time, so with timeScale 0.5 a window lasts one real second.
        timeleft -= Time.deltaTime;
        // Adds this frame's rate times timeScale; e.g. 30 frames of 1/60 s sum to 1800, and
        // 1800/30 gives 60.
        accum += Time.timeScale / Time.unscaledDeltaTime;
        ++frames;
        if (timeleft <= 0) {
            float fps = accum / frames;
            fpsString = System.String.Format(" FPS: {0:F0}", fps);
            Print(fpsString);
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }

    /// <summary>
    /// Does nothing when no Canvas, and so no label, was found at Start.
    /// </summary>
    public void Print(string text) {
        if (label != null) {
            label.text = text;
        }
    }

}
