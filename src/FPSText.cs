/*
 * Shows a frame rate on this object's UI Text, averaging per-frame rates over each half second of
 * scaled time.
 */
using UnityEngine;

public class FPSText : MonoBehaviour 
{
	void Start() {
		label = gameObject.GetComponent<UnityEngine.UI.Text>();
		timeleft = updateInterval;  
	}
	
	private string fpsString = string.Empty;    
	private float accum = 0f; 
	private int frames  = 0; 
	private float timeleft; 
	
	void Update() 
	{
		if (label != null) {
			timeleft -= Time.deltaTime;
			// Adds this frame's rate times timeScale: at timeScale 1 and 0.02 s it adds 50.
			accum    += Time.timeScale / Time.unscaledDeltaTime;
			++frames;
			
			if (timeleft <= 0) {
				float fps = accum / frames;
				fpsString = string.Format(" FPS: {0:F0}", fps); 
				
				label.text = fpsString;
				
				timeleft   = updateInterval;
				accum      = 0f;
				frames     = 0;
			}
		}
	}
	
	private float               updateInterval = 0.5f;
	private Canvas              canvas;
	private UnityEngine.UI.Text label;
}
