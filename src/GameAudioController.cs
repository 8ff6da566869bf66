/*
 * Plays the band's layered music from one looping player for each band member and each
 * CharacterState, switching which of a member's players sounds as it idles, plays or boosts.
 * PreloadTracksForBackground loads a background's players and optional ambience, then fades out
 * and releases the previous ones. Initialize sets isReady and starts the first idle roll-in, and
 * later preloads start it themselves. UpdateAudio sends each state change to one of five
 * strategies chosen by musicType, which differ in staggering, ambience fades and whether only the
 * guitar responds. The single-member helpers also write the BandMember's state, and any all-member
 * operation cancels pending staggered sequences so that only one runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameAudioController : Singleton<GameAudioController> 
{

	#region Variables
	[SerializeField]
	bool _mute = false;
	/// <summary>
	/// The setter acts only on a real change. It applies the flag to the players currently in
	/// tracks, and PreloadTracksForBackground applies it to players it loads later.
	/// </summary>
	public bool mute{
		get {
			return _mute;
		}
		set {
			if (_mute == value) {
				return;
			}
			_mute = value;
			foreach (PYAudioPlayer track in this.tracks) {
				if (track != null && track.source != null) {
					track.source.mute = _mute;
				}
			}
		}
	}

	/// <summary>
	/// The last state given to UpdateAudio. Strategies compare the new state with it to choose
	/// between an immediate switch and a staggered one. Until the first call it holds the enum's
	/// default value.
	/// </summary>
	BandMember.CharacterState prevCharacterState;
	PYAudioPlayer ambience;
    /// <summary>
    /// Member type maps to state, which maps to player. Awake creates the inner dictionaries, and
    /// each preload overwrites their entries.
    /// </summary>
    Dictionary<PlayerItemManager.PlayerItemType, Dictionary<BandMember.CharacterState, PYAudioPlayer>> trackDictionary = 
		new Dictionary<PlayerItemManager.PlayerItemType, Dictionary<BandMember.CharacterState, PYAudioPlayer>>();

	/// <summary>
	/// The order here is the order in which members start and stop in the staggered sequences.
	/// </summary>
	public PlayerItemManager.PlayerItemType[] trackType = new PlayerItemManager.PlayerItemType[]{
		PlayerItemManager.PlayerItemType.Guitar,
		PlayerItemManager.PlayerItemType.Bassist, 
		PlayerItemManager.PlayerItemType.Drummer, 
		PlayerItemManager.PlayerItemType.Keyboardist
	};

	/// <summary>
	/// The same players as trackDictionary, kept as a flat list for muting, resetting and
	/// releasing.
	/// </summary>
	[SerializeField]
	List<PYAudioPlayer> tracks = new List<PYAudioPlayer>();

	/// <summary>
	/// Stays false until Initialize, so preloads before then load players without starting
	/// playback.
	/// </summary>
	bool isReady = false;
	/// <summary>
	/// Seconds between members in a staggered start. Every preload that finds tracks sets it to 1.
	/// </summary>
	float playAllDelay = 1.0875f; // from idle to play

	/// <summary>
	/// Selects the UpdateAudio strategy, and also which "Play" files and which ambience a preload
	/// picks.
	/// </summary>
	public enum musicImplType{
		type1,
		type2,
		type3,
		type4,	//guitar only
		type5
	}
	public musicImplType musicType = musicImplType.type1;
	#endregion

	#region Coroutine
	/// <summary>
	/// These handles let a new request stop the previous coroutine of the same kind.
	/// </summary>
	Coroutine ambienceRoutine;
	Coroutine stopAllDelayedRoutine;
	Coroutine playAllDelayedRoutine;
	#endregion

	/// <summary>
	/// Stays -1 until the first preload. ToggleType reloads whatever index is stored here.
	/// </summary>
	int bgIndex = -1;

	/// <summary>
	/// Seconds used for fades, and for the wait before old players are released.
	/// </summary>
	float fadeTime = 1f;

	/// <summary>
	/// Cycles type1 through type5 and back to type1, then reloads the current background so the
	/// file choice and ambience follow the new type.
	/// </summary>
	public void ToggleType () {
		musicType = (musicImplType)(((int)musicType)+1);
		if (musicType > musicImplType.type5) {
			musicType = musicImplType.type1;
		}
		PreloadTracksForBackground(this.bgIndex);
	}

	public override void Awake() {
		base.Awake();
		// Each inner dictionary must exist before a preload assigns into it.
		foreach(PlayerItemManager.PlayerItemType p in trackType) {
			trackDictionary[p] = new Dictionary<BandMember.CharacterState, PYAudioPlayer>();
		}
	}

	#region Preload
	/// <summary>
	/// Snapshots and clears the current players, fades out the old ambience, then fetches a
	/// looping, mute-aware player for every member and state. It picks an ambience by type, resets
	/// all players, and starts the roll-in only after Initialize. Old players are released last so
	/// RemoveTracks can compare them against the new list.
	/// </summary>
	public void PreloadTracksForBackground(int backgroundIndex) {
		this.bgIndex = backgroundIndex;
		List<PYAudioPlayer> tracksToRemove = new List<PYAudioPlayer>();
		foreach (PYAudioPlayer track in this.tracks) {
			tracksToRemove.Add(track);
		}
		this.tracks.Clear();

		if (this.ambience != null) {
			this.ambience.Stop(this.fadeTime);
		}

		foreach (PlayerItemManager.PlayerItemType p in trackType) {
			// For example, background 2, Bassist and Idle give "music_theme_2_bass_idle".
			foreach (BandMember.CharacterState s in Macro.EnumArray<BandMember.CharacterState>()) {
				string trackPath = GetBandMemberAudioPath(p, backgroundIndex, s);
				PYAudioPlayer track = Singleton<PYAudioController>.instance.GetMusic(trackPath);
				track.source.loop = true;
				track.source.mute = this._mute;
				trackDictionary[p][s] = track;
				this.tracks.Add(track);
			}
		}
		PYAudioPlayer ambiencePlayer = null;
		// type4's ambience is the "band" Play file: Background falls to "band" and Play maps to
		// "lo", so index 3 gives "music_theme_3_band_lo". type2 and type3 use
		// "bg_ambience_{index}".
		switch (this.musicType) {
			case musicImplType.type1:
			case musicImplType.type5:
				break; // no ambience
			case musicImplType.type4:
				ambiencePlayer = Singleton<PYAudioController>.instance.GetMusic( GetBandMemberAudioPath(PlayerItemManager.PlayerItemType.Background, backgroundIndex, BandMember.CharacterState.Play) );
				break;
			default:
				ambiencePlayer = Singleton<PYAudioController>.instance.GetMusic(GetAmbienceAudioPath(backgroundIndex));
				break;
		}
		if (ambiencePlayer != null) {
			ambiencePlayer.baseVolume = 0.2f;
			ambiencePlayer.source.loop = true;
			ambiencePlayer.Reset();
			ambiencePlayer.Play();
			this.ambience = ambiencePlayer;
		}

		foreach (PYAudioPlayer track in this.tracks) {
			track.Reset();
		}

		// With no players, it logs an error and starts no playback.
		if (this.tracks.Count > 0) {
			this.playAllDelay = 1f; //default time for unit change
			if (this.isReady) {
				StartCoroutine(PreloadHelper());
			}
		}
		else {
			Debug.LogError("Music tracks not found");
		}

		StartCoroutine(RemoveTracks(tracksToRemove));
    }

	/// <summary>
	/// Fades out every old player, waits fadeTime, then releases those that were not reused.
	/// </summary>
	IEnumerator RemoveTracks(List<PYAudioPlayer> toRemove) {
		foreach (PYAudioPlayer track in toRemove) {
			track.Stop(this.fadeTime);
		}
		yield return new WaitForSeconds(this.fadeTime);
		foreach (PYAudioPlayer track in toRemove) {
			// A player the pool has handed out again for the current tracks stays.
			if (!this.tracks.Contains(track)) {
				Singleton<PYAudioController>.instance.Remove(track);
			}
		}
	}

	/// <summary>
	/// Only type1 and type5 start on their own: after 1s, members enter their Idle tracks
	/// playAllDelay apart. Other types wait for UpdateAudio.
	/// </summary>
	IEnumerator PreloadHelper () {
		switch (this.musicType) {
		case musicImplType.type1:
		case musicImplType.type5:
			yield return new WaitForSeconds(1f);
			PlayAllDelayed(BandMember.CharacterState.Idle, this.playAllDelay);
			break;
		}
	}
	#endregion

	public void Initialize() {
		// A repeated call does nothing, so the roll-in cannot start twice.
		if (this.isReady) {
			return;
		}
        this.isReady = true;
		StartCoroutine(PreloadHelper());
    }

	#region Paths
	string GetAmbienceAudioPath (int backgroundIndex) {
		return string.Format("bg_ambience_{0}", backgroundIndex);
	}

	/// <summary>
	/// Maps the member to a file stem (any other type becomes "band") and the state to a level.
	/// Boost is "hi", Play is "hi" only under type1 and "lo" otherwise, and Idle is "idle". For
	/// example, index 1, Guitar and Play under type2 give "music_theme_1_lead_lo".
	/// </summary>
	string GetBandMemberAudioPath(PlayerItemManager.PlayerItemType type, int backgroundIndex, BandMember.CharacterState characterState) {
		string bandMemberPath = string.Empty;
		string levelPath = string.Empty;
        switch(type) {
			case PlayerItemManager.PlayerItemType.Bassist:			bandMemberPath = "bass";		break;
			case PlayerItemManager.PlayerItemType.Drummer:			bandMemberPath = "drums";		break;
			case PlayerItemManager.PlayerItemType.Keyboardist:		bandMemberPath = "keys";		break;
			case PlayerItemManager.PlayerItemType.Guitar:			bandMemberPath = "lead";		break;
			default:												bandMemberPath = "band";		break;
        }
        switch(characterState) {
			case BandMember.CharacterState.Boost:					levelPath = "hi"; 			break;
			case BandMember.CharacterState.Play:
				switch (this.musicType) {
					case musicImplType.type1 : levelPath = "hi"; 		break;
					default: levelPath = "lo"; 							break;
				}
				break;
			case BandMember.CharacterState.Idle:					levelPath = "idle";			break;
        }

		return string.Format("music_theme_{0}_{1}_{2}", backgroundIndex, bandMemberPath, levelPath);
	}
	#endregion

	public void UpdateAudio (BandMember.CharacterState state) {
		switch (this.musicType) {
		case musicImplType.type1:
			UpdateAudio1(state);
			break;
		case musicImplType.type2:
			UpdateAudio2(state);
			break;
		case musicImplType.type3:
			UpdateAudio3(state);
			break;
		case musicImplType.type4:
			UpdateAudio4(state);
			break;
		case musicImplType.type5:
			UpdateAudio5(state);
			break;
		}

        // Recorded after the strategy has run, so strategies still see the state from before this
        // call.
        this.prevCharacterState = state;
    }

	#region Audio implementations

	/// <summary>
	/// Boost switches everyone at once. Play starts at once when coming from Boost and is staggered
	/// otherwise. Idle switches at once when coming from Play and is staggered otherwise.
	/// </summary>
	void UpdateAudio1 (BandMember.CharacterState state) {
		switch(state) {
		case BandMember.CharacterState.Boost:		PlayAll(state); 								break;
		case BandMember.CharacterState.Play: 
			if (this.prevCharacterState != BandMember.CharacterState.Boost) {
				PlayAllDelayed(state, this.playAllDelay);
			}
			else {
				PlayAll(state);
			}
			break;
		case BandMember.CharacterState.Idle:
			if (this.prevCharacterState != BandMember.CharacterState.Play) {
				PlayAllDelayed(state, this.playAllDelay);
			}
			else {
				PlayAll(state);
			}
			break;
		}
	}

	/// <summary>
	/// Like type1's Play path, but the staggered start first rewinds every player. While playing,
	/// the ambience dims to 0.33, and Idle restores it to full while members stop 0.25s apart.
	/// </summary>
	void UpdateAudio2 (BandMember.CharacterState state) {
		switch(state) {
		case BandMember.CharacterState.Boost:		PlayAll(state);									break;
		case BandMember.CharacterState.Play: 
			if (this.prevCharacterState != BandMember.CharacterState.Boost){
				ResetTracks();
				PlayAllDelayed(state, this.playAllDelay);
			}
			else {
				PlayAll(state);
			}
			FadeAmbience(false);
			break;
		case BandMember.CharacterState.Idle:		StopAllDelayed(0.25f); 		FadeAmbience(true);						break;
		}
		this.prevCharacterState = state;
	}

	/// <summary>
	/// The same as type2, without rewinding players before a staggered start.
	/// </summary>
	void UpdateAudio3 (BandMember.CharacterState state) {
		switch(state) {
		case BandMember.CharacterState.Boost:		PlayAll(state);									break;
		case BandMember.CharacterState.Play: 
			if (this.prevCharacterState != BandMember.CharacterState.Boost){
				PlayAllDelayed(state, this.playAllDelay);
			}
			else {
				PlayAll(state);
			}
			FadeAmbience(false);
			break;
		case BandMember.CharacterState.Idle:		StopAllDelayed(0.25f); 		FadeAmbience(true);						break;
		}
		this.prevCharacterState = state;
	}

	/// <summary>
	/// Every member's state is set here, but only the guitar's track changes. Idle stops the guitar
	/// and brings the ambience to full with no delay or fade. The Play and Boost path reads
	/// this.ambience, which a type4 preload sets.
	/// </summary>
	void UpdateAudio4 (BandMember.CharacterState state) {
		foreach (PlayerItemManager.PlayerItemType t in trackType) {
			BandMember bandMember = Singleton<GameController>.instance.GetBandMember(t);
			if (bandMember != null) {
				bandMember.state = state;
			}
		}
		switch(state) {
		case BandMember.CharacterState.Play:
		case BandMember.CharacterState.Boost:		
			PYAudioPlayer track = trackDictionary[PlayerItemManager.PlayerItemType.Guitar][state];
			PlayOne(PlayerItemManager.PlayerItemType.Guitar, state);
			// Puts the guitar at the ambience's position so it plays in time with the band mix;
			// after PlayOne, whose sync takes the members' tracks.
			track.source.time = this.ambience.source.time;
			break;
		case BandMember.CharacterState.Idle:
			StopOne(PlayerItemManager.PlayerItemType.Guitar);
			FadeAmbience(true,0,0);
			break;
		}
		this.prevCharacterState = state;
	}

	/// <summary>
	/// Boost and Idle switch all members at once. Play after Idle first fades every member out,
	/// which also marks them Idle, then starts them staggered.
	/// </summary>
	void UpdateAudio5 (BandMember.CharacterState state) {
		switch (state) {
		case BandMember.CharacterState.Boost:
			PlayAll(state);
			break;
		case BandMember.CharacterState.Idle:
			PlayAll(state);
			break;
		case BandMember.CharacterState.Play:
			switch (this.prevCharacterState) {
			case BandMember.CharacterState.Idle:
				FadeAll();
				PlayAllDelayed(state, this.playAllDelay);
				break;
			default:
				PlayAll(state);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Stopping the previous fade lets only the latest request apply. With the defaults, it waits
	/// 0.5s and then fades over 1s.
	/// </summary>
	void FadeAmbience(bool isFadeIn, float fadeDuration = 1f, float delay = 0.5f) {
		if(ambienceRoutine != null) {
			StopCoroutine(ambienceRoutine);
		}
		ambienceRoutine = StartCoroutine(FadeAmbienceHelper(isFadeIn, fadeDuration, delay));
	}

	/// <summary>
	/// Fading in goes to volume 1. Fading out only dims to 0.33, keeping the ambience audible under
	/// the band.
	/// </summary>
	IEnumerator FadeAmbienceHelper (bool isFadeIn, float fadeDuration, float delay) {
		PYAudioPlayer track = this.ambience;
		if (track != null) {
			yield return new WaitForSeconds(delay);
			if (isFadeIn) {
				track.FadeTo(fadeDuration, 1f);
			}
			else {
				track.FadeTo(fadeDuration,0.33f);
			}
		}
	}
	#endregion

	/// <summary>
	/// Reapplies each present member's stored state to its track. All tracks of an absent member
	/// fade out.
	/// </summary>
	public void SyncMemberStates () {
		foreach (PlayerItemManager.PlayerItemType p in trackType) {
			BandMember bandMember = Singleton<GameController>.instance.GetBandMember(p);
			if (bandMember != null) {
				PlayOne(p, bandMember.state);
			}
			else {
				foreach (PYAudioPlayer t in trackDictionary[p].Values) {
					t.FadeOut(this.fadeTime);	
				}
			}
		}
	}
	
	#region Sync
	void ResetTracks () {
		foreach (Dictionary<BandMember.CharacterState, PYAudioPlayer> d in trackDictionary.Values) {
			foreach (PYAudioPlayer track in d.Values) {
				track.Reset();
			}
		}
	}

	/// <summary>
	/// Moves every player to the furthest playback time among those playing. For example, if
	/// players are at 12.4s and 12.1s, all are set to 12.4s. If none is playing, all go to 0.
	/// </summary>
	void SyncTracks () {
		float maxTime = 0;
		foreach (Dictionary<BandMember.CharacterState, PYAudioPlayer> d in trackDictionary.Values) {
			foreach (PYAudioPlayer track in d.Values) {
				if (track.source.isPlaying) {
					maxTime = Mathf.Max(track.source.time, maxTime);
				}
			}
		}
		foreach (Dictionary<BandMember.CharacterState, PYAudioPlayer> d in trackDictionary.Values) {
			foreach (PYAudioPlayer track in d.Values) {
				if (track.source.time != maxTime) {
					track.source.time = maxTime;
				}
			}
		}
	}

	/// <summary>
	/// Called by PlayOne just before playing, so a starting track joins at the current mix
	/// position, or at 0 when nothing is playing.
	/// </summary>
	void SyncTrack(PYAudioPlayer theTrack) {
		float maxTime = 0;
		foreach (Dictionary<BandMember.CharacterState, PYAudioPlayer> d in trackDictionary.Values) {
			foreach (PYAudioPlayer track in d.Values) {
				if (track.source.isPlaying) {
					maxTime = Mathf.Max(track.source.time, maxTime);
				}
			}
		}
		if (theTrack.source.time != maxTime) {
			theTrack.source.time = maxTime;
		}
	}
	#endregion

	#region Single
	/// <summary>
	/// Returns false when the member is absent, so the staggered helper adds no wait for it. It
	/// fades out the member's other playing states and restores pitch to 1 after StopOne changed
	/// it. It then syncs the chosen track and fades it in.
	/// </summary>
	bool PlayOne(PlayerItemManager.PlayerItemType type, BandMember.CharacterState state) {
		BandMember bandMember = Singleton<GameController>.instance.GetBandMember(type);
		if (bandMember != null) {
			bandMember.state = state;
			PYAudioPlayer track = trackDictionary[type][state]; 
			foreach(PYAudioPlayer t in trackDictionary[type].Values) {
				if (t.source.isPlaying && t != track){
					t.FadeOut(this.fadeTime);
				}
			}
			track.source.pitch = 1;
			SyncTrack(track);
			track.Play(this.fadeTime);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Marks the member Idle and fades out all of its tracks, without starting the idle track.
	/// </summary>
	bool FadeOne(PlayerItemManager.PlayerItemType type) {
		BandMember bandMember = Singleton<GameController>.instance.GetBandMember(type);
		if (bandMember != null) {
			bandMember.state = BandMember.CharacterState.Idle;
			foreach (PYAudioPlayer t in trackDictionary[type].Values) {
				t.FadeOut(this.fadeTime);
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Marks the member Idle, fades all of its tracks over a shorter 0.3s, and calls PitchTo(0.3f,
	/// 0.5f), which PlayOne later undoes.
	/// </summary>
	bool StopOne(PlayerItemManager.PlayerItemType type) {
		BandMember bandMember = Singleton<GameController>.instance.GetBandMember(type);
		if (bandMember != null) {
			bandMember.state = BandMember.CharacterState.Idle;
			foreach (PYAudioPlayer t in trackDictionary[type].Values) {
				t.FadeOut(0.3f);
				t.PitchTo(0.3f,0.5f);
			}
			return true;
		}
		return false;
	}
	#endregion

	#region All
	/// <summary>
	/// Cancelling pending staggered routines first stops a delayed sequence from overriding this
	/// switch.
	/// </summary>
	void PlayAll(BandMember.CharacterState state) {
		StopCoroutines();
		foreach (PlayerItemManager.PlayerItemType p in trackType) {
			PlayOne(p, state);
		}
	}

	void FadeAll() {
		StopCoroutines();
		foreach (PlayerItemManager.PlayerItemType p in trackType) {
			FadeOne(p);
		}
	}

	void StopAll () {
		StopCoroutines();
		foreach (PlayerItemManager.PlayerItemType p in trackType) {
			StopOne(p);
		}
	}
	#endregion

	#region Coroutines
	/// <summary>
	/// Leaves the ambience fade coroutine running.
	/// </summary>
	void StopCoroutines() {
		if (stopAllDelayedRoutine != null) {
			StopCoroutine(stopAllDelayedRoutine);
		}
		if (playAllDelayedRoutine != null) {
			StopCoroutine(playAllDelayedRoutine);
		}
	}

	void PlayAllDelayed(BandMember.CharacterState state, float delayBetweenMembers) {
		StopCoroutines();
		playAllDelayedRoutine = StartCoroutine(PlayAllDelayedHelper(state, delayBetweenMembers));
	}

	void StopAllDelayed(float delayBetweenMembers) {
		StopCoroutines();
		stopAllDelayedRoutine = StartCoroutine(StopAllDelayedHelper(delayBetweenMembers));
	}
	
	/// <summary>
	/// Waits only after a member that exists. With four present members and a 1s delay, the last
	/// starts 3s after the first.
	/// </summary>
	IEnumerator PlayAllDelayedHelper (BandMember.CharacterState state, float delayBetweenMembers) {
		foreach (PlayerItemManager.PlayerItemType p in trackType) {
			if (PlayOne(p, state)) {
				yield return new WaitForSeconds(delayBetweenMembers);
			}
		}
	}
	/// <summary>
	/// The same pattern for stopping; the strategies pass 0.25s between members.
	/// </summary>
	IEnumerator StopAllDelayedHelper (float delayBetweenMembers) {
		foreach (PlayerItemManager.PlayerItemType p in trackType) {
			if (StopOne(p)) {
				yield return new WaitForSeconds(delayBetweenMembers);
			}
		}
	}
	#endregion
}
