using UnityEngine;

/// <summary>
/// Glow marker that starts invisible and fades in over 0.3 s when the scratch card reveals a match.
/// </summary>
public class DailyGiftPopUpGlow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Hide();
	}
	
	public void Show(){
		TweenAlpha.Begin(gameObject, 0.3f, 1f);
	}
	
	public void Hide(){
		// A zero-length tween sets alpha to 0 immediately.
		TweenAlpha.Begin(gameObject, 0f, 0f);
	}
}
