/*
 * Spawns random prefabs from spawnables under this transform, first after spawnInitialDelay and
 * then every spawnInterval seconds, and tracks the live ones in spawnList. Despawn only queues an
 * object. The next Update deactivates it, calls OnRemoveSpawn and leaves it in spawnsToRemove as a
 * reuse pool capped at maxDespawnPool, and Spawn searches that pool by name before it instantiates
 * anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner<T> : MonoBehaviour where T : MonoBehaviour {

	public float spawnInterval;
	public float spawnInitialDelay;
	public T[] spawnables;
	protected float spawnCounter;
	protected List<T> spawnList = new List<T>();
	protected List<T> spawnsToRemove = new List<T>();

	protected int maxDespawnPool = 5; 

	protected virtual void Start() {
		spawnCounter = spawnInitialDelay;
	}
	
	// Update is called once per frame
	protected virtual void Update() {
		// With no spawnables nothing runs here, including the flush of queued despawns.
		if( spawnables.Length > 0 ) {
			flushRemovedSpawns();

			spawnCounter -= Time.deltaTime;
			if( spawnCounter < 0 ) {
				// The counter resets to the full interval instead of carrying over the overshoot,
				// so at most one spawn happens per frame.
				spawnCounter = spawnInterval;
				Spawn();
			}
		}
	}

	private void flushRemovedSpawns() {
		foreach( T spawn in spawnsToRemove ) {
			// Entries left from earlier flushes are no longer in spawnList and are skipped, so
			// each spawn is deactivated and reported only once.
			if( !spawnList.Remove(spawn) ) { continue; }
			spawn.gameObject.SetActive(false);
			OnRemoveSpawn(spawn);
		}
		// The oldest entries are dropped first: with 8 pooled and a cap of 5, the first 3 are
		// removed.
		if( spawnsToRemove.Count > maxDespawnPool ) {
			spawnsToRemove = removeObjectsFromList(spawnsToRemove, spawnsToRemove.Count-maxDespawnPool);
		}
	}

	private List<T> removeObjectsFromList( List<T> list, int count ) {
		List<T> objectsToRemove = new List<T>();
		for( int i = 0; i < count; i++ ) {
			if( i < list.Count ) objectsToRemove.Add( list[i] );
		}
		foreach( T obj in objectsToRemove ) {
			list.Remove(obj);
		}
		return list;
	}

	protected void Despawn(T spawn) {
		spawnsToRemove.Add(spawn);
	}

	protected void Spawn() {

		T spawnPrefab = Macro.RandomFromArray(spawnables);
		T spawn = null;

		// check object pool for matching object 
		bool makenew = false;
		foreach( T spawnToRemove in spawnsToRemove ) {
			// Pooled objects are matched against the name given at instantiation, which is the
			// prefab's ToString text.
			if( spawnToRemove.name == spawnPrefab.ToString() ) {
				spawn = spawnToRemove;
				makenew = true;
				break; // leave loop
			}
		}

		if( makenew ) {
			spawn.transform.localPosition = Vector3.zero;
			spawn.transform.rotation = Quaternion.identity;
			spawn.gameObject.SetActive(true);
			spawnsToRemove.Remove(spawn);

		} else {
			spawn = (T)Instantiate(spawnPrefab, Vector3.zero, Quaternion.identity);
			// With worldPositionStays false, the zero position from Instantiate becomes a zero
			// local position under the spawner, matching the reset given to reused objects.
			spawn.transform.SetParent(this.transform, false);
			spawn.name = spawnPrefab.ToString();
		}

		spawnList.Add(spawn);
		OnSpawn(spawn);
	}

	protected virtual void OnSpawn(T spawn) {}
	protected virtual void OnRemoveSpawn(T spawn) {}

}
