// Stand-in for the spine-unity components: SkeletonAnimation (plays a skeleton's animations
// frame by frame), SkeletonDataAsset (the skeleton's data), AtlasAsset and AtlasRegionAttacher.
//
// Skeleton data: the asset's skeletonJSON when set, else the text resource "Spine/<name>"
// (Resources/Spine/<name>.json or .txt) for the name of the SkeletonAnimation's object or of its
// nearest parent that has one ("(Clone)" left off). Only the names of the skins and animations of
// the Spine export are read ("skins": an object keyed by name or an array of {"name": ...};
// "animations": an object keyed by name); an animation lasts until its last key "time", or 1
// second when it has none. Without a data file the skeleton is blank: the skin "default" and one
// 1-second animation "animation" (the names Spine gives a new skeleton).
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SkeletonAnimation : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;
	public float timeScale = 1;

	Spine.Skeleton _skeleton;
	Spine.AnimationState _state;

	public Spine.Skeleton skeleton { get { if (_skeleton == null) Initialize(); return _skeleton; } }
	public Spine.AnimationState state { get { if (_state == null) Initialize(); return _state; } }

	void Awake()
	{
		if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
	}

	// rebuilds the skeleton from the data asset, with initialSkinName as its skin; the animation
	// state (its tracks and listeners) carries on
	public void Reset()
	{
		Initialize();
	}

	void Initialize()
	{
		if (skeletonDataAsset == null)
		{
			skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
			skeletonDataAsset.name = DataName();
		}
		Spine.SkeletonData data = skeletonDataAsset.GetSkeletonData(true);
		_skeleton = new Spine.Skeleton(data);
		_skeleton.SetSkin(initialSkinName);
		if (_state == null) _state = new Spine.AnimationState(new Spine.AnimationStateData(data));
		else _state.Data = new Spine.AnimationStateData(data);
	}

	// the object's name, or the nearest parent's that names a data file
	string DataName()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			string n = t.gameObject.name.Replace("(Clone)", string.Empty).Trim();
			if (Resources.Load<TextAsset>("Spine/" + n) != null) return n;
		}
		return gameObject.name.Replace("(Clone)", string.Empty).Trim();
	}

	void Update()
	{
		if (_state != null) _state.Update(Time.deltaTime * timeScale);
	}
}

public class SkeletonDataAsset : ScriptableObject
{
	public AtlasAsset[] atlasAssets = new AtlasAsset[0];
	public TextAsset skeletonJSON;

	Spine.SkeletonData data;

	public Spine.SkeletonData GetSkeletonData(bool quiet)
	{
		if (data == null) data = Read();
		return data;
	}

	// forgets the loaded data; the next GetSkeletonData reads it again
	public void Reset()
	{
		data = null;
	}

	Spine.SkeletonData Read()
	{
		TextAsset json = skeletonJSON != null ? skeletonJSON : Resources.Load<TextAsset>("Spine/" + name);
		Spine.SkeletonData result = new Spine.SkeletonData();
		if (json != null)
		{
			using (JsonDocument doc = JsonDocument.Parse(json.text))
			{
				JsonElement root = doc.RootElement, skins, animations;
				if (root.TryGetProperty("skins", out skins))
				{
					if (skins.ValueKind == JsonValueKind.Object)
						foreach (JsonProperty p in skins.EnumerateObject()) result.skins.Add(new Spine.Skin(p.Name));
					else if (skins.ValueKind == JsonValueKind.Array)
						foreach (JsonElement e in skins.EnumerateArray())
						{
							JsonElement skinName;
							if (e.TryGetProperty("name", out skinName)) result.skins.Add(new Spine.Skin(skinName.GetString()));
						}
				}
				if (root.TryGetProperty("animations", out animations) && animations.ValueKind == JsonValueKind.Object)
					foreach (JsonProperty p in animations.EnumerateObject())
					{
						float duration = LastKeyTime(p.Value);
						result.animations.Add(new Spine.Animation(p.Name, duration > 0 ? duration : 1f));
					}
			}
		}
		else
		{
			result.skins.Add(new Spine.Skin("default"));
			result.animations.Add(new Spine.Animation("animation", 1f));
		}
		if (result.skins.Count == 0) result.skins.Add(new Spine.Skin("default"));
		return result;
	}

	static float LastKeyTime(JsonElement e)
	{
		float last = 0;
		if (e.ValueKind == JsonValueKind.Object)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number) last = Math.Max(last, (float)p.Value.GetDouble());
				else last = Math.Max(last, LastKeyTime(p.Value));
			}
		}
		else if (e.ValueKind == JsonValueKind.Array)
		{
			foreach (JsonElement item in e.EnumerateArray()) last = Math.Max(last, LastKeyTime(item));
		}
		return last;
	}
}

public class AtlasAsset : ScriptableObject
{
	// forgets the loaded atlas (the stand-in holds none)
	public void Reset()
	{
	}
}

// attachments (slot, atlas region) the game picks from
public class AtlasRegionAttacher : MonoBehaviour
{
	[Serializable]
	public class SlotRegionPair
	{
		public string slot;
		public string region;
	}

	public SlotRegionPair[] attachments = new SlotRegionPair[0];
}
