/*
 * Wraps a Spine SkeletonAnimation found on this object or a child, caching its skin and animation
 * names in Start and exposing sorting, flipping, speed, skin and attachment changes. RunAnimation
 * replaces track 0 with one animation and can start it part way through or play it backwards.
 * SetSkin changes the initial skin and rebuilds the skeleton through Reload. The name lists are
 * filled only in Start, so lookups by name fail before then, and they aren't refilled after a
 * reload.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Spine;

public class SpineController : MonoBehaviour {

	private List<string> _skinNames		= new List<string>();
	private List<string> _animationNames = new List<string>();
	private bool _hasLighting;

	public string animationName;

	// reference to SkeletonAnimation
	public SkeletonAnimation skeletonAnimation { get; private set; }

	/// <summary>
	/// Uses the renderer on the skeleton's own GameObject, which may be a child of this one.
	/// </summary>
	public int sortingOrder {
		get {
			return skeletonAnimation.GetComponent<MeshRenderer>().sortingOrder;
		}
		set {
			skeletonAnimation.GetComponent<MeshRenderer>().sortingOrder = value;
		}
	}

	public string sortingLayer
	{
		get {
			return skeletonAnimation.GetComponent<MeshRenderer>().sortingLayerName;
		}
		set {
			skeletonAnimation.GetComponent<MeshRenderer>().sortingLayerName = value;
		}
	}

	public List<string> skinNames {
		get {
			return _skinNames;
		}
	}

	public List<Skin> skins {
		get {
			return skeletonAnimation.skeleton.data.skins;
		}
	}

	public List<string> animationNames {
		get {
			return _animationNames;
		}
	}

	public List<Spine.Animation> animations {
		get {
			return skeletonAnimation.skeleton.data.animations;
		}
	}

	public bool hasLighting {
		get {
			return _hasLighting;
		}
		set {
			_hasLighting = value;
			updateLighting();
		}
	}

	public float animationDuration {
		get {
			// Returns 0 when no animationName is set or it isn't among the cached names, for
			// example before Start.
			if( !string.IsNullOrEmpty(animationName) && animationNames.Contains(animationName) ) {
				Spine.Animation animation = skeletonAnimation.state.Data.skeletonData.FindAnimation(animationName);
				return animation.Duration;
			}
			return 0;
		}
	}

	// Use this for initialization
	void Start () {

		// get references to spine objects
		if(skeletonAnimation == null) {
			// An already-assigned skeletonAnimation is kept; otherwise this object is searched
			// first and then its children.
			SkeletonAnimation skeletonAnimationInit = GetComponent<SkeletonAnimation>();
			if( skeletonAnimationInit == null ) {
				skeletonAnimationInit = GetComponentInChildren<SkeletonAnimation>();
			}
			skeletonAnimation = skeletonAnimationInit;
		}

		// get lists of skins & animations
		List<Skin> skinsTemp = skeletonAnimation.skeleton.data.skins;
		foreach( Skin skin in skinsTemp ) {
			_skinNames.Add(skin.name);
		}
		List<Spine.Animation> animationsTemp = skeletonAnimation.skeleton.data.animations;
		foreach( Spine.Animation animation in animationsTemp ) {
			_animationNames.Add(animation.name);
		}

		// lock lighting
		MeshRenderer renderer = skeletonAnimation.GetComponent<MeshRenderer>();
		// Shadows, reflection probes and light probes are all switched off on the skeleton
		// renderer.
		renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		renderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		renderer.receiveShadows = false;
		renderer.useLightProbes = false;

		// update lighting
		updateLighting();

		// pre-load skeletondata
		skeletonAnimation.skeletonDataAsset.GetSkeletonData(true);

	}

	void updateLighting()
	{
	}

	public bool FlipX {
		get {
			return skeletonAnimation.skeleton.FlipX;
		}
		set {
			if (skeletonAnimation.skeleton.FlipX != value) {
				skeletonAnimation.skeleton.FlipX = value;
			}
		}
	}

	public bool FlipY {
		get {
			return skeletonAnimation.skeleton.FlipY;
		}
		set {
			if (skeletonAnimation.skeleton.FlipY != value) {
				skeletonAnimation.skeleton.FlipY = value;
			}
		}
	}

	public TrackEntry RunAnimation( string animationName, bool isLoop = true, float animationStartPosition = 0, bool playBackwards = false ) {
		// An unknown name is logged and returns null, leaving the current track as it was.
		if( animationNames.Contains(animationName) ) {
			Spine.Animation animation = skeletonAnimation.state.Data.skeletonData.FindAnimation(animationName);

			// Clearing track 0 first lets AddAnimation with a zero delay start the new entry at
			// once instead of queueing it behind the current one.
			skeletonAnimation.state.ClearTrack(0);
			TrackEntry entry = skeletonAnimation.state.AddAnimation(0, animation, isLoop, 0);
			entry.TimeScale = playBackwards ? -1 : 1;
			// animationStartPosition is a fraction of the duration: for a 2 s clip and 0.25,
			// playing forward starts at 0.5 s and playing backward starts at 1.5 s, running with a
			// negative time scale toward EndTime 0.
			entry.Time = animation.Duration * (playBackwards ? (1-animationStartPosition) : animationStartPosition);
			entry.EndTime = playBackwards ? 0 : animation.Duration;

			return entry;
		}
		else {
			Debug.Log("Animation not found: " + animationName);
		}
		return null;
	}

	public void SetSpeed( float speed ) {
		// Scales the playback speed of the whole skeleton, across all of its tracks.
		skeletonAnimation.timeScale = speed;
	}

	public void SetSkin( string skinName ) {
		if( skinNames.Contains(skinName) ) {
			// initialSkinName only takes effect when the skeleton is rebuilt, which is why Reload
			// follows.
			skeletonAnimation.initialSkinName = skinName;
			Reload();
		}
		else {
			Debug.Log("Skin not found: " + skinName);
		}
	}
	public void SetSkinAtIndex( int index ) {
		List<Skin> skinsTemp = skeletonAnimation.skeleton.data.skins;
		// The index must lie within the skeleton data's skins list, or the indexer throws.
		Skin tempSkin = skinsTemp[index];
		SetSkin(tempSkin.Name);
	}

	public void SetAtttachment( string slotName, string attachmentName ) {
		skeletonAnimation.skeleton.SetAttachment(slotName, attachmentName);
	}

	public void Reload() {
		// FORCE Atlas & SkeletonData TO RESET & RELOAD
		if( skeletonAnimation.skeletonDataAsset != null ) {
			if( skeletonAnimation.skeletonDataAsset.atlasAssets != null ) {
				foreach ( AtlasAsset atlasAsset in skeletonAnimation.skeletonDataAsset.atlasAssets ) {
					atlasAsset.Reset();
				}
			}
			skeletonAnimation.skeletonDataAsset.Reset();
		}
		skeletonAnimation.Reset();
	}
		

}
