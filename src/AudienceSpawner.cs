/*
 * Customises each spawn of the generic spawner. It picks a skin, an animation and a position from
 * the configured lists, falling back to random ones when a list is empty, then raises
 * OnAudienceSpawned; removals raise OnAudienceDespawned. With spawnOnceAtEachPosition, positions
 * are handed out one each until used up.
 */
using UnityEngine;
using System.Collections;

public class AudienceSpawner : Spawner<Audience>
{	
	public delegate void delegateOnAudienceSpawned(Audience audience);
	public delegate void delegateOnAudienceDespawned(Audience audience);
	
	public delegateOnAudienceSpawned OnAudienceSpawned;
	public delegateOnAudienceDespawned OnAudienceDespawned;
    	
	public Vector3[] positionList;
	public bool spawnOnceAtEachPosition = false;
	
	public int[] skinIndexList;
	public string[] animationList;
	
	private System.Collections.Generic.Stack<Vector3> spawnOncePositionList;
	
	protected override void OnSpawn (Audience spawn)
	{
		base.OnSpawn (spawn);
		
		if(skinIndexList.Length > 0)
			spawn.skinIndex = skinIndexList.RandomFromArray();
		else
			spawn.RandomSkin();
		
		if(animationList.Length > 0)
			spawn.animationName = animationList.RandomFromArray();
		else
			spawn.RandomAnimation();

		if(positionList.Length > 0)
        {
            if (spawnOnceAtEachPosition)
            {
                // The stack is filled once on first use, so positions go out last to first, and
                // later edits to positionList are not seen.
                if (spawnOncePositionList == null)
                {
                    spawnOncePositionList = new System.Collections.Generic.Stack<Vector3>();

                    foreach (Vector3 position in positionList)
                    {
                        spawnOncePositionList.Push(position);
                    }
                }

                if(spawnOncePositionList.Count > 0)
                {
                    spawn.transform.localPosition = spawnOncePositionList.Pop();
                } else {
                    // Once every position is used the spawner disables itself, and this spawn
                    // keeps its current position.
                    this.enabled = false;
                }
            } else
			    spawn.transform.localPosition = positionList.RandomFromArray();
        }
		
		if(OnAudienceSpawned != null)
			OnAudienceSpawned(spawn);
	}
	
	protected override void OnRemoveSpawn (Audience spawn)
	{
		base.OnRemoveSpawn (spawn);
		
		if(OnAudienceDespawned != null)
			OnAudienceDespawned(spawn);
	}
}
