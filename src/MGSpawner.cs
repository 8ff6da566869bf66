/*
 * Acts as a countdown per minigame type. Spawn loads counter from spawnTimes[spawnIndex], and
 * Update lowers it while the spawner is not paused. When counter drops below zero, Update marks
 * didSpawn and fires OnSpawn. Next advances the index and Reset returns to index 0. Initialize
 * runs only once: if a restored didSpawn is set, it re-fires OnSpawn instead of starting a new
 * countdown.
 */
using System.Collections.Generic;

using UnityEngine;

// Attach to an object in the scene, set spawnTimes, and it'll spawn in X seconds
// OnSpawn is triggered when it does

public class MGSpawner : Item {

    public delegate void delegateOnSpawn(MGSpawner spawner);
    public delegateOnSpawn OnSpawn;

    [SerializeField]
    public List<float> spawnTimes = new List<float>();
	public int spawnIndex;
	bool isReady;
	public bool isPaused;
	public bool isSpawning;
	public bool didSpawn;
	public float counter;
    public MGManager.MGType type;

    public void Initialize() {
        if(isReady) {
            return;
        }

        isReady = true;

		if (didSpawn) {
			if(OnSpawn != null) {
				OnSpawn(this);
			}
			return;
		}

		Spawn();
    }

    public void Spawn() {
		if (!isSpawning) {
			isSpawning = true;
			counter = spawnTimes[spawnIndex];

            print(name + " Spawn");
        }
    }

    public void Next() {
		spawnIndex++;
		didSpawn = false;
        print(name + " Next");
    }

    public void Reset() {
		didSpawn = false;
		isSpawning = false;
		spawnIndex = 0;
		counter = -1;
	}

    void Update() {
		if (!isPaused && isSpawning) {
			counter -= Time.deltaTime;

			if (counter < 0) {
				isSpawning = false;
				didSpawn = true;

				if(OnSpawn != null) {
					OnSpawn(this);
				}
			}
		}
	}
}
