/*
 * Holds one loaded scene backdrop and its crowd. On Start it collects its sprites, spawns its
 * named particle effects plus a hidden combo effect, and subscribes to every child spawner so
 * spawned audience is tracked and depth-sorted. Boost reveals the combo effect, and OnDestroy
 * unloads textures and destroys the effects it created.
 */
using UnityEngine;
using System.Collections.Generic;

public class Background : MonoBehaviour
{
	[SerializeField]
	public List<GameObject> particleEffects = new List<GameObject>();
	public List<string> particleEffectNames;

	[SerializeField]
	public List<SpriteRenderer> backgroundObjects = new List<SpriteRenderer>();

	[SerializeField]
	public List<Audience> audienceList = new List<Audience>();

	[SerializeField]
	public List<GameObject> audienceSpawners = new List<GameObject>();

	[HideInInspector]
	public string backgroundName;

	[HideInInspector]
	public int backgroundIndex = -1;

	[SerializeField]
	private int _musicIndex = -1;
	public int musicIndex
	{
		get
		{
			// A negative stored index falls back to the background index: with _musicIndex -1 and
			// backgroundIndex 3 this returns 3.
			return _musicIndex < 0 ? backgroundIndex : _musicIndex;
		}
		set
		{
			_musicIndex = value;
		}
	}

	[SerializeField]
	public List<SpriteRenderer> blendLayerSprites = new List<SpriteRenderer>();
	
	public Vector3 tipEndAreaPosition = new Vector3(0f, -345f, 0f);
	public Vector3 tipStartAreaPosition = new Vector3(0f, -1160f, 0f);
	
	public bool keepDialogueOnScreen = true;

	void Start()
	{
		
		// instantiate particles
		foreach(var particle in particleEffectNames)
		{
			var particleEffect = GameAnimationController.instance.DisplayParticleAtWorldPosition(particle, Vector3.zero);
			if(particleEffect != null)
				particleEffects.Add(particleEffect);
		}
		
		foreach(var sr in gameObject.GetComponentsInChildren<SpriteRenderer>())
		{
			backgroundObjects.Add(sr);
		}
		
		Transform blendLayer = transform.FindChild("BlendLayer");
		if(blendLayer != null)
		{
			foreach(var sr in blendLayer.GetComponentsInChildren<SpriteRenderer>())
			{
				blendLayerSprites.Add(sr);
			}
		}
		
		var spawners = GetComponentsInChildren<AudienceSpawner>();
		foreach(var spawner in spawners)
		{
			audienceSpawners.Add(spawner.gameObject);
			spawner.OnAudienceSpawned 		+= OnAudienceSpawned;
			spawner.OnAudienceDespawned 	+= OnAudienceDespawned;
		}
		
		// RandomiseAudience raises no despawn event, so its audience is only ever added to
		// audienceList.
		var randomSpawners = GetComponentsInChildren<RandomiseAudience>();
		foreach(var spawner in randomSpawners)
		{
			audienceSpawners.Add(spawner.gameObject);
			spawner.OnAudienceSpawned 		+= OnAudienceSpawned;
		}

		// LoadBackground assigns currentBackground and its index right after instantiating, before
		// this Start runs, so this reads this background's own index.
		particleBoost = GameAnimationController.instance.DisplayParticleAtWorldPosition(string.Format("scene_{0}_combo", BackgroundManager.instance.currentBackground.backgroundIndex), Vector3.zero);

		if(particleBoost != null)
		{
			particleBoostAutoDestruct = particleBoost.GetComponentsInChildren<CFX_AutoDestructShuriken>(true);

			foreach(CFX_AutoDestructShuriken stackingDestruct in particleBoostAutoDestruct)
			{
				stackingDestruct.OnlyDeactivate = true;
			}

			particleBoost.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		foreach(var s in backgroundObjects)
		{
			// Blend-layer sprites keep their textures; every other collected sprite texture is
			// unloaded with the background.
			if(!blendLayerSprites.Contains(s))
				Resources.UnloadAsset(s.sprite.texture);
		}
		
		foreach(var particle in particleEffects)
		{
			GameObject.Destroy(particle);
		}

		GameObject.Destroy(particleBoost);
	}

	GameObject particleBoost;
	CFX_AutoDestructShuriken[] particleBoostAutoDestruct;

	public void Boost()
	{
		if(particleBoost != null)
		{
			particleBoost.SetActive(true);

			// The auto-destruct children are set to only deactivate in Start, so each one is
			// switched back on here.
			foreach(CFX_AutoDestructShuriken stackingDestruct in particleBoostAutoDestruct)
			{
				stackingDestruct.gameObject.SetActive(true);
			}
		}
	}

	void UpdateAudienceSortingOrders()
	{
		// Sorts by world y, highest first, so audience further up gets the lower sorting order.
		audienceList.Sort (delegate(Audience c1, Audience c2) {return c2.transform.position.y.CompareTo (c1.transform.position.y);});
		
		for(int i = 0; i < audienceList.Count; i++)
		{
			var audience = audienceList[i];
			// Orders run 3, 6, 9 and so on; the two values above each match the +1 and +2 that
			// Character.Dialogue adds for bubble and label depth.
			audience.sortingOrder = (i+1) * 3;
		}
	}
	
	void OnAudienceSpawned(Audience audience)
	{
		audienceList.Add(audience);
		UpdateAudienceSortingOrders();
	}
	
	void OnAudienceDespawned(Audience audience)
	{
		audienceList.Remove(audience);
	}
}
