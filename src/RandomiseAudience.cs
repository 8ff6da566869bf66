/*
 * Fills a crowd once at Start. The local positions of the child transforms are shuffled, and each
 * gets a random prefab from audienceList with a skin not yet used for that prefab. Per-prefab skin
 * pools live in availableSkinIndexDictionary: a used skin leaves its pool, an emptied pool drops
 * its prefab at its next draw, and all pools refill once no prefab is left. OnRandomiseFinished
 * fires at the end even when nothing spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomiseAudience : MonoBehaviour
{
	public delegate void delegateOnAudienceSpawned(Audience audience);
	public delegateOnAudienceSpawned OnAudienceSpawned;
	
	public delegate void delegateOnRandomiseFinished();
	public delegateOnRandomiseFinished OnRandomiseFinished;
	
	public List<Audience> audienceList;
	
	public List<int> skinIndexList;
	public List<int> animationIndexList;
	
	public int minAudienceCount;
	public int maxAudienceCount;
	
	public bool facePlayer;
	
	[SerializeField] 
    private Dictionary<int, List<int>> availableSkinIndexDictionary = new Dictionary<int, List<int>>();
	
	private Player player;
	
	
	void SetupDictionary()
	{
		for(int i = 0; i < audienceList.Count; i++)
		{
			List<int> skins = new List<int>();
			foreach(int s in skinIndexList)
			{
				skins.Add(s);
			}
			
			// Keyed by prefab index; each entry is a fresh copy, so removals never touch
			// skinIndexList.
			availableSkinIndexDictionary[i] = skins;
		}
	}
	
	void Start()
	{
		player = FindObjectOfType<Player>();
		
		List<Vector3> positionList = new List<Vector3>();
		foreach(Transform t in transform)
		{
			positionList.Add(t.localPosition);
		}
		positionList.ShuffleList();
		
		SetupDictionary();
		
		if(audienceList != null)
		{
			int audienceSpawned = 0;
			// Integer Random.Range excludes the max: min 3 and max 6 give 3 to 5.
			int audienceCount = Random.Range(minAudienceCount, maxAudienceCount);
			foreach(Vector3 pos in positionList)
			{
				List<int> availableIndex = availableSkinIndexDictionary.GetKeys();
				if(availableIndex.Count <= 0)
				{
					// refill
					SetupDictionary();
					availableIndex = availableSkinIndexDictionary.GetKeys();
				}
				
				int chosenIndex = availableIndex.RandomFromList();
				
				List<int> skinIndexList = availableSkinIndexDictionary[chosenIndex];
				
				// An emptied pool removes its prefab, and this spot stays empty.
				if(skinIndexList.Count <= 0)
					availableSkinIndexDictionary.Remove(chosenIndex);
				
				// The check runs before the increment, so with audienceCount 3 spawning stops
				// after the fourth audience.
				bool willSpawn = skinIndexList.Count > 0 && audienceSpawned <= audienceCount;
				
				if(willSpawn)
				{
					Audience audience = (Audience)Instantiate(audienceList[chosenIndex], Vector3.zero, Quaternion.identity);
					audience.transform.SetParent(transform, false);
					audience.transform.localPosition = pos;
					
					if(skinIndexList.Count > 0)
						audience.skinIndex = skinIndexList.RandomFromList();
					if(animationIndexList.Count > 0)
						audience.animationIndex = animationIndexList.RandomFromList();
					
					audience.speed = Random.Range(0.8f, 1.25f);
					
					// always spawned looking toward player
					if(facePlayer && player != null)
					{
						audience.direction = audience.transform.position.x - player.transform.position.x;
					}
					else
						audience.direction = Macro.RandomDirection();
					
					audienceSpawned++;
					
					skinIndexList.Remove(audience.skinIndex);
					
					if(OnAudienceSpawned != null)
						OnAudienceSpawned(audience);
				}
			}
		}
		
		if(OnRandomiseFinished != null)
			OnRandomiseFinished();
	}
}
