/*
 * Keeps three variants of one song, normal, good and bad, so that Play can switch between them at
 * the same playback position with a crossfade. Initialize loads the tracks in MusicState order and
 * starts a countdown from the first clip's length. When the countdown runs out, or after Finish,
 * isReady is false and Play does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGTapSpeedMusic : MonoBehaviour {
    public enum MusicState {
        Normal,
        Good,
        Bad,
        None
    }

    public PYAudioPlayer currentTrack;

    private bool isReady;
    private float length;

    [SerializeField]  
    public List<PYAudioPlayer> tracks = new List<PYAudioPlayer> ();

    private float fadeTime = 0.3f;

    public void Initialize(MGItem item) {
        // The suffix order must match MusicState (Normal, Good, Bad), because Play indexes tracks
        // with (int)state.
        string[] suffixes = new string[] {
            "normal",
            "good",
            "bad"
        };

        foreach(string s in suffixes) {
            PYAudioPlayer track = Singleton<PYAudioController>.instance.GetMusic(item.music + "_" + s, true);
			// Looping is off, so each track ends when its clip does.
			track.source.loop = false;
            tracks.Add(track);
        }

        // Only the first track's length is used, on the assumption that all variants share the
        // same duration.
        length = tracks[0].source.clip.length;

        isReady = true;
    }

    void Update() {
        if(isReady) {
            length -= Time.deltaTime;
            if(length < 0) {
                isReady = false;
            }
        }
    }

    public void Finish() {
        // This also blocks Play before the tracks are handed back to the controller for removal.
        isReady = false;
        foreach(PYAudioPlayer track in tracks) {
            Singleton<PYAudioController>.instance.Remove(track);
        }
    }

    private void SyncTrack(PYAudioPlayer theTrack) {
        float theTime = 0;
        // The new track takes the furthest position among the playing tracks. If none is playing,
        // theTime stays 0 and the new track starts from the beginning.
        foreach(PYAudioPlayer track in tracks) {
            if(track.source.isPlaying) {
                theTime = Mathf.Max(track.source.time,theTime);
            }
        }
        if(theTrack.source.time != theTime) {
            theTrack.source.time = theTime;
        }
    }

    public void Play(MusicState state) {
        if(!isReady) {
            return;
        }
        if(state == MusicState.None) {
            // None falls back to the good variant.
            state = MusicState.Good;
        }
        PYAudioPlayer aplayer = tracks[(int)state];

        // fadeout currentTrack
        if(currentTrack != null && currentTrack.source.isPlaying && currentTrack != aplayer) {
            currentTrack.FadeOut(fadeTime);
        }

        aplayer.source.pitch = 1f;

        // sync track
        SyncTrack(aplayer);

        // play
        aplayer.Play(fadeTime);

        // set currentTrack
        currentTrack = aplayer;
    }
}
