/*
 * Swings a pivot back and forth around its starting Z angle. Start snaps the pivot to
 * rotateBy*direction away from that angle. After that, every duration seconds the direction flips
 * and the pivot eases to the other side.
 */
using UnityEngine;

public class BGFestivalSpotlight : MonoBehaviour
{
	public Transform pivot;
	public float duration = 6f;
	public float rotateBy = 20f;
	public float direction = -1;
	private float defaultRotation;
	
	void Start()
	{
		defaultRotation = pivot.transform.localEulerAngles.z;
		pivot.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, (rotateBy * direction) + defaultRotation));
		InvokeRepeating("RotateSequence", 0.01f, duration);
	}
	
	private void RotateSequence()
	{
		// With the defaults (20, -1) the pivot starts at -20 degrees, and the first flip eases it
		// to +20.
		direction *= -1;
		TweenRotation.Begin(pivot.gameObject, duration, Quaternion.Euler(new Vector3(0, 0, (rotateBy * direction) + defaultRotation))).method = UITweener.Method.EaseInOut;
	}
}
