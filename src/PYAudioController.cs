/*
 * Keeps a pool of audio players keyed by sound name; each player is a child GameObject with an
 * AudioSource whose clip is loaded from Resources under Sounds/. GetMusic and GetSoundEffect take
 * a player from the pool through GetPlayer, then add it to the music list or the effect list so
 * that later volume changes reach it. UI sounds are tracked in a third list. Volumes are read from
 * GameValueManager in Start and follow its OnValueChanged event after that. Remove takes a player
 * out of both lists and the pool, then destroys its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class PYAudioController : Singleton<PYAudioController>
{
    /// <summary>
    /// Maps each sound name to every player created for it. GetPlayer fills it, and RemovePlayer
    /// finds the list by the GameObject name, which GetPlayer sets to the sound name.
    /// </summary>
    private Dictionary<string, List<PYAudioPlayer>> players = new Dictionary<string, List<PYAudioPlayer>>();

    [SerializeField]
    bool _mute;

    // Sfx,Music
    [SerializeField]
    List<PYAudioPlayer> soundEffectList = new List<PYAudioPlayer>();

    [SerializeField]
    List<PYAudioPlayer> musicList = new List<PYAudioPlayer>();

    [SerializeField]
    List<UIPlaySound> uiPlaySoundList = new List<UIPlaySound>();

    /// <summary>
    /// Setting this pushes the value into every player in musicList, and each player multiplies it
    /// by its own base and fade levels.
    /// </summary>
    public float musicVolume
    {
        get
        {
            return _musicVolume;
        }
        set
        {
            _musicVolume = value;
            updateMusicVolume();
        }
    }

    [SerializeField]
    private float _musicVolume = 1f;

    public float soundEffectVolume
    {
        get
        {
            return _soundEffectVolume;
        }
        set
        {
            _soundEffectVolume = value;
            updateSoundVolume();
        }
    }

    [SerializeField]
    private float _soundEffectVolume = 1f;

    /// <summary>
    /// Applies to players currently in the pool; a player created afterwards starts with this flag.
    /// </summary>
    public bool mute
    {
        get
        {
            return _mute;
        }
        set
        {
            _mute = value;
            foreach (List<PYAudioPlayer> list in players.Values)
            {
                foreach (PYAudioPlayer player in list)
                {
                    if (player != null && player.source != null)
                    {
                        player.source.mute = _mute;
                    }
                }
            }
        }
    }

    /// <summary>
    /// UIPlaySound items get the same effect volume as the pooled effect players.
    /// </summary>
    void updateSoundVolume()
    {
        foreach(var sfx in soundEffectList)
        {
            sfx.volume = soundEffectVolume;
        }
        foreach (var sfx in uiPlaySoundList)
        {
            sfx.volume = soundEffectVolume;
        }
    }

    void updateMusicVolume()
    {
        foreach (var sfx in musicList)
        {
            sfx.volume = musicVolume;
        }
    }

    void Start()
    {
        // Subscribes before reading the current values so later settings changes also reach the
        // lists. The two assignments go through the setters, so players already listed are updated
        // too.
        Singleton<GameValueManager>.instance.OnValueChanged += OnGameValueChanged;

        musicVolume = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.MUSIC_VOLUME);
        soundEffectVolume = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.SOUND_VOLUME);
    }

    /// <summary>
    /// Value types other than the two volumes are ignored.
    /// </summary>
    void OnGameValueChanged(GameValueManager.GameValueType type, float value)
    {
        switch(type)
        {
            case GameValueManager.GameValueType.MUSIC_VOLUME:
                musicVolume = value;   
                break;
            case GameValueManager.GameValueType.SOUND_VOLUME:
                soundEffectVolume = value;   
                break;                         
        }
    }

    /// <summary>
    /// volume here is the per-call level stored as baseVolume, and the player's volume is the
    /// global music setting. For example, a setting of 0.5 and a volume of 0.8 give 0.4 before
    /// fading. The Contains check keeps a reused player from being listed twice.
    /// </summary>
    public PYAudioPlayer GetMusic(string name, bool isLoop = true, float volume = 1f)
    {
        PYAudioPlayer player = GetPlayer(name);
        player.volume = musicVolume;
        player.baseVolume = volume;
        player.source.loop = isLoop;
        if (!musicList.Contains(player))
        {
            musicList.Add(player);
        }

        return player;
    }

    public PYAudioPlayer GetSoundEffect(string name, bool isLoop = false, float volume = 1f)
    {
        PYAudioPlayer player = GetPlayer(name);
        player.volume = soundEffectVolume;
        player.baseVolume = volume;
        player.source.loop = isLoop;
        if (!soundEffectList.Contains(player))
        {
            soundEffectList.Add(player);
        }

        return player;
    }

    /// <summary>
    /// The caller supplies the sound, and it is added to uiPlaySoundList on every call.
    /// </summary>
    public UIPlaySound GetUIAudio(UIPlaySound sound, string name)
    {
        sound.audioClip = Resources.Load<AudioClip>("Sounds/" + name);
        sound.volume = soundEffectVolume;
        uiPlaySoundList.Add(sound);
        return sound;
    }

    public void Remove(PYAudioPlayer player)
    {
        musicList.Remove(player);
        soundEffectList.Remove(player);
        RemovePlayer(player);
    }

    /// <summary>
    /// Reuses an existing player for the name when reuseInactive is set and a player's playback
    /// time is 0; if several match, the last one in the list wins. Otherwise it creates a new
    /// player. PYAudioPlayer.Reset sets the time back to 0, which makes a player eligible again.
    /// </summary>
    PYAudioPlayer GetPlayer(string name, bool reuseInactive = true)
    {
        PYAudioPlayer player = null;

        List<PYAudioPlayer> playersWithName = null;
        players.TryGetValue(name, out playersWithName);
        if (playersWithName == null)
        {
            playersWithName = new List<PYAudioPlayer>();
            players[name] = playersWithName;
        }
        else if (reuseInactive)
        {
            foreach (PYAudioPlayer playerWithName in playersWithName)
            {
                if (playerWithName.source.time == 0)
                {
                    player = playerWithName;
                }
            }
        }

        if (player == null)
        {
            // The GameObject is named after the sound so that RemovePlayer can find the list
            // again.
            GameObject soundObject = new GameObject(name, typeof(AudioSource), typeof(PYAudioPlayer));
            soundObject.transform.SetParent(transform, false);
            player = soundObject.GetComponent<PYAudioPlayer>();

            AudioSource source = player.source;
            source.mute = _mute;
            var clip = Resources.Load<AudioClip>("Sounds/" + name);

            // If no clip exists under that name, the player is still created and pooled, just
            // without a clip.
            if(clip != null)
            {
                source.clip = clip;
                source.clip.LoadAudioData();
                source.volume = 0;
            }

            playersWithName.Add(player);
        }

        return player;
    }

    void RemovePlayer(PYAudioPlayer player)
    {
        List<PYAudioPlayer> playersWithName = players[player.name];
        if (playersWithName != null)
        {
            playersWithName.Remove(player);
        }
        // The clip is shared by every player of that name, so it is unloaded with the last one.
        if (playersWithName == null || playersWithName.Count == 0)
        {
            Resources.UnloadAsset(player.source.clip);
        }
        Destroy(player.gameObject);
    }
}
