/*
 * Sets up the player's band member: the chosen costume becomes a Spine skin, preferring a seasonal
 * variant, and the chosen guitar's atlas region is attached to its slot. SetInstrument also spawns
 * one guitar particle prefab per character state. The Boost, Idle and Play overrides set the
 * animation, toggle the play and boost effect objects, and let only the current state's particles
 * emit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : BandMember {

	public AtlasRegionAttacher attacher;
	/// <summary>
	/// Kept so updateAttachment can reapply the guitar after SetCostume changes the skin; while
	/// null, nothing is attached.
	/// </summary>
	private AtlasRegionAttacher.SlotRegionPair attachment;

	public GameObject playAnim;
	public GameObject boostAnim;

	public GameObject particleEffectGuitarRoot;
	/// <summary>
	/// Only states whose prefab exists get an entry.
	/// </summary>
	private Dictionary<CharacterState, GameObject> particleGuitarDictionary = new Dictionary<CharacterState, GameObject>();

	protected override void Start () {
		base.Start ();
		spine.sortingLayer = Constants.SORTING_LAYER_PLAYER;

		dialogueType = DialogueManager.DialogueType.Player;
	}

	public void SetCostume (PlayerItem item) {
		if (item.type != PlayerItemManager.PlayerItemType.Costume) {
			return;
		}

		int idx = Singleton<PlayerItemManager>.instance.GetIndexForItem (item);

		// first one is default skin
		string name = spine.skinNames [idx+1];

		// A skin named with the seasonal suffix wins when the skeleton has one; otherwise the
		// plain skin is used.
		if (spine.skinNames.Contains(name + Singleton<SeasonalController>.instance.seasonalSuffix)) {
			skinName = name + Singleton<SeasonalController>.instance.seasonalSuffix;
		} else {
			skinName = name;
		}
		updateAttachment ();
	}

	public void SetInstrument (PlayerItem item) {
		if (item.type != PlayerItemManager.PlayerItemType.Guitar) {
			return;
		}

		int idx = Singleton<PlayerItemManager>.instance.GetIndexForItem (item);
		// An out-of-range index keeps the previous attachment, but the particles below are still
		// rebuilt.
		if (idx >= 0 && idx < attacher.attachments.Length) {
			attachment = attacher.attachments[idx];
		}
		updateAttachment ();

		// Instances are destroyed before clearing, so the previous guitar's effects don't remain
		// in the scene.
		foreach (GameObject go in particleGuitarDictionary.Values) {
			if (go != null) {
				GameObject.Destroy(go);
			}
		}
		particleGuitarDictionary.Clear ();

		CharacterState[] states = Macro.EnumArray<CharacterState> ();
		// Index 0 gives "Guitar1", so prefabs load as "Animation/Particle/Guitar1_Idle" and so on.
		string name = "Guitar" + (idx+1);

		if (!string.IsNullOrEmpty(name)) {
			foreach (CharacterState state in states) {
				GameObject go = GetParticle(name + "_" + state.ToString());
				if (go != null) {
					particleGuitarDictionary[state] = go;
				}
			}
		}

		// Reapplies the current state so the new particles match it straight away.
		updateParticleGuitar (state);
	}

	GameObject GetParticle (string name) {
		
		GameObject go = Macro.InstantiatePrefab ("Animation/Particle/" + name, particleEffectGuitarRoot);
		if(go != null) {
			Vector3 position = go.transform.localPosition;
			position.z = -1f;
			go.transform.localPosition = position;
		}
		
		return go;
	}

	void updateAttachment () {

		if (attachment != null) {
			spine.SetAtttachment (attachment.slot, attachment.region);
		}

	}

	void updateParticleGuitar (CharacterState state) {
		CharacterState[] states = Macro.EnumArray<CharacterState>();

		foreach (CharacterState s in states) {
			if (particleGuitarDictionary.ContainsKey(s)) {
				// The other states' systems only stop emitting, so particles already spawned play
				// out.
				bool emission = (s == state) ? true : false;
				GameObject go = particleGuitarDictionary[s];
				foreach (ParticleSystem ps in go.GetComponentsInChildren<ParticleSystem>()) {
					ps.enableEmission = emission;
					if(ps.playOnAwake && emission) {
						ps.Play();
					}
				}
			}
		}

	}

	protected override void Boost () {
		// The integer Random.Range excludes its upper bound, so this yields "boost_1" or
		// "boost_2".
		animationName = "boost_" + Random.Range (1, 3);
		if (playAnim != null) {
			playAnim.SetActive(false);
		}
		if (boostAnim != null) {
			boostAnim.SetActive(true);
		}
		updateParticleGuitar (CharacterState.Boost);
	}
	
	protected override void Idle () {
		animationName = "idle";
		if (playAnim != null) {
			playAnim.SetActive(false);
		}
		if (boostAnim != null) {
			boostAnim.SetActive(false);
		}
		updateParticleGuitar (CharacterState.Idle);
	}
	
	protected override void Play () {
		animationName = "play_" + Random.Range (1, 3);
		if (playAnim != null) {
			playAnim.SetActive(true);
		}
		if (boostAnim != null) {
			boostAnim.SetActive(false);
		}
		updateParticleGuitar (CharacterState.Play);
	}

}
