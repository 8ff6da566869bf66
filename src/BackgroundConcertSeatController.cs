/*
 * Once the audience spawner finishes, raises the front-seat sprite's sorting order above the
 * front-row audience so the seat draws over them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundConcertSeatController : MonoBehaviour
{
	public SpriteRenderer frontSeat;
	public RandomiseAudience spawner;

	void Start()
	{
		spawner.OnRandomiseFinished += OnRandomiseFinished;
	}
	
	void OnRandomiseFinished()
	{
		List<Audience> activeSeats = new List<Audience>();
		foreach(Audience audience in Singleton<BackgroundManager>.instance.currentBackground.audienceList)
		{
			// An audience member counts as front row when its local y is above -11.
			bool isFrontRow = audience.transform.localPosition.y > -11f;
			if(isFrontRow)
			{
				activeSeats.Add(audience);
			}
		}
		
		foreach(Audience seat in activeSeats)
		{
			// frontSeat's order grows inside the loop, so each later seat is compared with the new
			// value. The result is one above the highest front-row order, if that order was higher
			// than the seat's starting order.
			if(seat.sortingOrder > frontSeat.sortingOrder)
			{
				frontSeat.sortingOrder = seat.sortingOrder + 1;
			}
		}
	}
}
