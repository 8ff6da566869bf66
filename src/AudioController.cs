/*
 * Keeps a pool of AudioPlayer objects for each sound name. GetPlayer reuses an idle player from
 * that name's list or instantiates a new one with its clip loaded. RemovePlayer destroys a player
 * and unloads the clip along with the last one. The mute property pushes the flag to every pooled
 * source.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioController : Singleton<AudioController> {
    [SerializeField]
    private bool _mute;

    public Dictionary<string, List<AudioPlayer>> players = new Dictionary<string, List<AudioPlayer>>();

    public AudioController() {

    }

    public bool mute {
        get {
            return _mute;
        }
        set {
            _mute = value;

            // Players created later take the flag from _mute in GetPlayer, so both paths are
            // needed to keep every source in step.
            foreach (List<AudioPlayer> item in players.Values) {
                foreach (AudioPlayer player in item) {
                    if(player != null && player.source != null) {
                        player.source.mute = _mute;
                    }
                }
            }
        }
    }

    public AudioPlayer GetPlayer(string name) {
        AudioPlayer rtnPlayer = null;
        List<AudioPlayer> list;
        players.TryGetValue(name, out list);

        if(list==null) {
            list = new List<AudioPlayer>();
            players[name] = list;
        }

        // There is no break, so when several players have time 0 the last one in the list is
        // returned.
        foreach(AudioPlayer player in list) {
            if (player.source.time == 0) {
                rtnPlayer = player;
            }
        }

        if(rtnPlayer == null) {
            GameObject obj = Macro.InstantiatePrefab("Sound/AudioPlayer", this.gameObject);
            // Naming the object after the key lets RemovePlayer find this list again through
            // player.name.
            obj.name=name;
            rtnPlayer = obj.GetComponent<AudioPlayer>();
            AudioSource source = rtnPlayer.source;
            source.mute = _mute;
            AudioClip clip = Resources.Load<AudioClip>("Sounds/"+ name);

            if(clip != null) {
                source.clip = clip;
                source.clip.LoadAudioData();
                source.volume = 0;
            }

            list.Add(rtnPlayer);
        }

        return rtnPlayer;
    }

    public void RemovePlayer(AudioPlayer player) {
        List<AudioPlayer> list = players[player.name];
        if(list!=null) {
            list.Remove(player);
        }

        // The clip is shared by every player of that name, so it is unloaded with the last one.
        if(list==null || list.Count == 0) {
            Resources.UnloadAsset(player.source.clip);
        }

        GameObject.Destroy(player.gameObject);
    }
}
