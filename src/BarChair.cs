/*
 * Keeps a chair's two sprites layered around the audience member seated on it.
 */
using UnityEngine;

public class BarChair : MonoBehaviour
{
	public SpriteRenderer chair_front;
	public SpriteRenderer chair_back;
	
	public Audience audience;
	
	void Start()
	{
		// These lookups replace any renderers set in the inspector, and the chair_front and
		// chair_back children must exist.
		chair_front = transform.FindChild("chair_front").GetComponent<SpriteRenderer>();
		chair_back = transform.FindChild("chair_back").GetComponent<SpriteRenderer>();
	}
	
	public void UpdateSortingOrder()
	{
		// An audience order of 10 gives chair_front 9 and chair_back 11.
		chair_front.sortingOrder = audience.sortingOrder - 1;
		chair_back.sortingOrder = audience.sortingOrder + 1;
	}
}
