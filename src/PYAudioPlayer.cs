/*
 * Wraps one AudioSource and sets its volume as the product of three factors: a global setting
 * (volume), a per-sound level (baseVolume) and a fade level that coroutines animate. Every setter
 * recomputes source.volume, so fades and settings changes combine rather than overwrite each
 * other. Play, Stop and the fade methods all go through StartFade, which cancels any running fade
 * first. Pitch changes run in a separate coroutine, so a fade and a pitch change can run at the
 * same time.
 */
using UnityEngine;
using System.Collections;
using System;

public class PYAudioPlayer : MonoBehaviour
{
    private AudioSource _source;
    /// <summary>
    /// Handles to the running fade and pitch coroutines, kept so that starting a new one can stop
    /// the old one.
    /// </summary>
    Coroutine fadeCoroutine;
    Coroutine pitchCoroutine;

    // global volume(setting)
    private float _volume = 1f;

    // effect volume
    [SerializeField]
    private float _baseVolume = 1f;

    // private fade volume
    private float _fadeVolume = 1f;

    public AudioSource source
    {
        get
        {
            if (_source == null)
            {
                _source = GetComponent<AudioSource>();
            }
            return _source;
        }
    }

    public float volume
    {
        get
        {
            return _volume;
        }
        set
        {
            _volume = value;
            UpdateVolume();
        }
    }

    public float baseVolume
    {
        get
        {
            return _baseVolume;
        }
        set
        {
            _baseVolume = value;
            UpdateVolume();
        }
    }

    private float fadeVolume
    {
        get
        {
            return _fadeVolume;
        }
        set
        {
            _fadeVolume = value;
            UpdateVolume();
        }
    }

    /// <summary>
    /// Example: volume 0.5, baseVolume 0.8 and fadeVolume 0.5 give a source volume of 0.2.
    /// </summary>
    void UpdateVolume()
    {
        source.volume = fadeVolume * masterVolume;
    }

    private float masterVolume
    {
        get
        {
            return baseVolume * volume;
        }
    }

    /// <summary>
    /// Sets a fully 3D blend with linear rolloff, so the sound is at full level at the position and
    /// silent from 2 units away.
    /// </summary>
    public void Set3DPosition(Vector3 position)
    {
        source.minDistance = 0;
        source.maxDistance = 2;
        source.spatialBlend = 1;
        source.rolloffMode = AudioRolloffMode.Linear;
        transform.position = position;
    }

    void StopFade()
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
    }

    void StopPitch()
    {
        if (pitchCoroutine != null)
        {
            StopCoroutine(pitchCoroutine);
        }
    }

    void StartFade(float targetVolume, float fadeTime, Action onFinish)
    {
        StopFade();
        fadeCoroutine = StartCoroutine(FadeVolumeHelper(targetVolume, fadeTime, onFinish));
    }

    void StartPitch(float targetPitch, float fadeTime, Action onFinish)
    {
        StopPitch();
        pitchCoroutine = StartCoroutine(PitchHelper(targetPitch, fadeTime, onFinish));
    }

    /// <summary>
    /// Steps once a frame, advancing by Time.deltaTime, so the fade lasts duration.
    /// </summary>
    IEnumerator FadeVolumeHelper(float targetVolume, float duration, Action onFinish)
    {
        // Interpolates from the fade level at the moment of the call, so a fade interrupted
        // halfway carries on from there. With duration 1 and 0.25 s frames going from 0 to 1, the
        // level goes 0.25, 0.5, 0.75, 1. With duration 0 or less, the loop is skipped, the target
        // is set at once and onFinish runs before StartCoroutine returns.
        var start = fadeVolume;
        float elapsedTime = 0f;


        while (elapsedTime < duration)
        {
            elapsedTime = Mathf.Clamp(elapsedTime + Time.deltaTime, 0f, duration);
            fadeVolume = start + (targetVolume - start) * elapsedTime / duration;

            yield return null;
        }

        fadeVolume = targetVolume;

        if (onFinish != null)
        {
            onFinish();
        }
        yield return null;
    }

    IEnumerator PitchHelper(float targetPitch, float duration, Action onFinish)
    {
        var start = source.pitch;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime = Mathf.Clamp(elapsedTime + Time.deltaTime, 0f, duration);
            source.pitch = start + (targetPitch - start) * elapsedTime / duration;

            yield return null;
        }

        source.pitch = targetPitch;

        if (onFinish != null)
        {
            onFinish();
        }
        yield return null;
    }

    /// <summary>
    /// Starts playback only when the source is stopped, so on a playing source it just fades back
    /// toward full level.
    /// </summary>
    public void Play(float fadeTime = 0f)
    {
        if (!source.isPlaying)
        {
            source.Play();
        }
        FadeTo(fadeTime, 1f);
    }

    public void PlayLoop(float fadeTime = 0f)
    {
        source.loop = true;
        Play(fadeTime);
    }

    public void Stop(float fadeTime = 0f)
    {
        if (!source.isPlaying)
        {
            return ;
        }

        // Fades to zero and only then calls source.Stop, so the fade level stays at 0 until Play
        // raises it again.
        StartFade(0f, fadeTime, () => {
            source.Stop();
        });
    }

    public void FadeOut(float fadeTime)
    {
        FadeTo(fadeTime, 0f);
    }

    public void FadeIn(float fadeTime)
    {
        Play(fadeTime);
    }

    public void FadeTo(float fadeTime, float fadeVolume)
    {
        StartFade(fadeVolume, fadeTime, null);
    }

    public void PitchTo(float dt, float pitch)
    {
        StartPitch(pitch, dt, null);
    }

    /// <summary>
    /// Cancels both the fade and pitch coroutines and rewinds to the start. Time 0 makes
    /// PYAudioController.GetPlayer treat the player as reusable, and fade 0 keeps it silent until
    /// Play fades it up.
    /// </summary>
    public void Reset()
    {
        StopAllCoroutines();
        source.time = 0;
        source.pitch = 1f;
        fadeVolume = 0f;
    }
}
