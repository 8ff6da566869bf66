/*
 * Eases a UISlider toward the value given to SetValue. Each frame it moves speed × deltaTime of
 * the remaining gap, about a sixth at speed 10 and 60 fps, and it snaps to the target within
 * 0.001.
 */
using UnityEngine;

public class PYSlider : MonoBehaviour
{
	public UISlider slider;
	
	public float speed = 10.0f;
	
	private float value;
	private bool didSetValue;
	
	void Awake ()
	{
		slider = GetComponent<UISlider>();
		value = slider.value;
	}
	
	void Update ()
	{
		if (didSetValue)
		{
			slider.value = Mathf.Lerp(slider.value, value, speed * Time.deltaTime);
			
			if (Mathf.Abs(slider.value - value) < 0.001f)
			{
				slider.value = value;
				didSetValue = false;
			}
		}
	}
	
	public void SetValue (float value)
	{
		didSetValue = true;
		this.value = value;
	}
}
