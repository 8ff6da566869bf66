/*
 * Turns this object about its Z axis by 6/duration degrees on every frame; the default duration of
 * 6 gives one degree per frame.
 */
using UnityEngine;

public class BGClubLightMovement : MonoBehaviour
{
	public float duration = 6f;
	private float speed;
	
	void Start()
	{
		speed = 6 / duration;
	}
	
	void Update()
	{
		this.gameObject.transform.eulerAngles = new Vector3(0, 0, this.gameObject.transform.eulerAngles.z + speed);
	}
}
