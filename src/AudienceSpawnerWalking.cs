/*
 * Turns spawns into walkers, one per horizontal lane. A spawn whose lane y is already taken is
 * despawned; the others start beyond their spawn point and walk toward x 0 until they leave range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudienceSpawnerWalking : AudienceSpawner
{	
	List<float> occupiedLines = new List<float>();
	
	protected override void OnSpawn (Audience spawn)
	{
		base.OnSpawn (spawn);
		
		var pos = spawn.transform.localPosition;

		// For x -100 the start falls between -200 and -100, direction is +1, and the walker is
		// removed once |x| exceeds 200.
		float xmin = 1f * Mathf.Abs(pos.x), xmax = 2f * Mathf.Abs(pos.x);

		float randomX = Random.Range(xmin, xmax) * Mathf.Sign(pos.x);
		float y = pos.y;
		Vector3 newPos = new Vector3(randomX, y, 0);
		
		if(occupiedLines.Contains(y))
		{
			this.Despawn(spawn);
		}
		else
		{
			occupiedLines.Add(y);
			spawn.transform.localPosition = newPos;
			spawn.direction = -Mathf.Sign(newPos.x);
			spawn.speed = Random.Range(0.66f, 1.5f);
			
			StartCoroutine(removeWhenOutOfBounds(spawn, xmax));
		}
	}
			
	IEnumerator removeWhenOutOfBounds(Audience spawn, float xmax)
	{
		while(true)
		{
			float x = Mathf.Abs(spawn.transform.localPosition.x);
			if(x > xmax)
			{
				Despawn(spawn);
				occupiedLines.Remove(spawn.transform.localPosition.y);
				break;
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
}
