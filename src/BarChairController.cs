/*
 * When the RandomiseAudience on this object finishes, tells every BarChair below it to re-layer
 * around its audience member.
 */
using UnityEngine;

public class BarChairController : MonoBehaviour
{
	private RandomiseAudience spawner;
	
	void Start()
	{
		spawner = GetComponent<RandomiseAudience>();
		spawner.OnRandomiseFinished += OnRandomiseFinished;
	}
	
	void OnDestroy()
	{
		// Unsubscribing stops the spawner from calling back into this controller after it is
		// destroyed.
		spawner.OnRandomiseFinished -= OnRandomiseFinished;
	}
	
	void OnRandomiseFinished()
	{
		BarChair[] chairs = GetComponentsInChildren<BarChair>();
		foreach (BarChair element in chairs)
        {
            element.UpdateSortingOrder();
        }
	}
}
