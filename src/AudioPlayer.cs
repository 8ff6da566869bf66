using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A serializable and dynamically configurable audio player,
/// Used for background music and sound effects
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Internal Unity audio source component
    /// </summary>
    public AudioSource source;

    /// <summary>
    /// In charge of managing a currently playing fade
    /// </summary>
    Coroutine fadeCoroutine, pitchCoroutine;

    /// <summary>
    /// Percentage based volume with values from [0, 1]
    /// </summary>
    [SerializeField]
    float _volume = 1f;

    /// <summary>
    /// Min/max volume bound - used for master volume
    /// </summary>
    float _baseVolume = 1f;

    /// <summary>
    /// Percentage based volume with values from [0, 1]
    /// </summary>
    public float volume
    {
        get
        {
            return _volume;
        }
        set
        {
            // Rescale the source by the ratio of new to old volume, so a fade in progress keeps
            // its relative position. For example, at _volume 1 and source 0.5, setting 0.5 gives a
            // source of 0.25. From 0 there is no ratio, so the source goes to the full level.
            source.volume = _volume != 0 ? source.volume * value / _volume : value * _baseVolume;
            _volume = value;
        }
    }

    /// <summary>
    /// Percentage based volume with values from [0, 1]
    /// </summary>
    public float baseVolume
    {
        get
        {
            return _baseVolume;
        }
        set
        {
            // Same proportional rescale as volume, so both factors stay folded into source.volume.
            source.volume = _baseVolume != 0 ? source.volume * value / _baseVolume : value * _volume;
            _baseVolume = value;
        }
    }

    /// <summary>
    /// Master volume is the full volume of the track
    /// </summary>
    float masterVolume
    {
        get
        {
            // Effective full level, e.g. baseVolume 0.8 times volume 0.5 gives 0.4.
            return baseVolume * volume;
        }
    }

    /// <summary>
    /// Stop any currently playing fading
    /// </summary>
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

    /// <summary>
    /// Start a new fade
    /// </summary>
    /// <param name="targetVolume">Target volume (range is same as .volume)</param>
    /// <param name="fadeTime">Fading duration</param>
    /// <param name="onFinish">Optional: to execute after finishing</param>
    void StartFade(float targetVolume, float fadeTime, Action onFinish)
    {
        // Cancel the previous fade first so two coroutines never drive the volume at once.
        StopFade();
        fadeCoroutine = StartCoroutine(FadeVolumeHelper(source, targetVolume, fadeTime, onFinish));
    }

    void StartPitch(float targetPitch, float fadeTime, Action onFinish)
    {
        StopPitch();
        pitchCoroutine = StartCoroutine(PitchHelper(source, targetPitch, fadeTime, onFinish));
    }
    
    /// <summary>
    /// Helper for smooth fading
    /// </summary>
    IEnumerator FadeVolumeHelper(AudioSource track, float targetVolume, float duration, Action onFinish)
    {
        // Start is relative to masterVolume, so the fade runs in the [0, 1] units of volume. For
        // example, source 0.3 over master 0.6 gives 0.5; at master 0 it starts from 0.
        float start = masterVolume != 0 ? track.volume / masterVolume : 0f;
        float elapsedTime = 0f;

        // Smoothly transition volume as function of time
        while (elapsedTime < duration)
        {
            // Elapsed time grows by Time.deltaTime per step, one step a frame. The clamp makes the
            // last step land exactly on duration.
            elapsedTime = Mathf.Clamp(elapsedTime + Time.deltaTime, 0f, duration);
            // masterVolume is read on every step, so a master change during a fade takes effect at
            // once.
            track.volume = ((start + (targetVolume - start) * elapsedTime / duration) * masterVolume);
            yield return null;
        }

        // Maintain the same relative volume but adjust for change in master volume
        track.volume = targetVolume * masterVolume;

        // Custom behavior
        if (onFinish != null)
        {
            // Runs only if the fade reaches its end; a newer fade that cancels this one skips it.
            onFinish.Invoke();
        }

        yield return null;
    }

    IEnumerator PitchHelper(AudioSource track, float targetPitch, float duration, Action onFinish)
    {
        float start = track.pitch;
        float elapsedTime = 0f;

        // Smoothly transition pitch as function of time
        while (elapsedTime < duration)
        {
            elapsedTime = Mathf.Clamp(elapsedTime + Time.deltaTime, 0f, duration);
            track.pitch = (start + (targetPitch - start) * elapsedTime / duration);
            yield return null;
        }

        // Settle exactly on the target pitch
        track.pitch = targetPitch;

        // Custom behavior
        if (onFinish != null)
        {
            onFinish.Invoke();
        }

        yield return null;
    }

    /// <summary>
    /// Plays a track
    /// </summary>
    /// <param name="fadeTime">Fading in duration</param>
    public void Play(float fadeTime)
    {
        // An already playing track is not restarted, only faded to full.
        if (!source.isPlaying)
        {
            source.Play();
        }
        FadeTo(fadeTime, 1f);
    }

    /// <summary>
    /// Stops a track
    /// </summary>
    /// <param name="fadeTime">Fading out duration</param>
    public void Stop(float fadeTime)
    {
        if (!source.isPlaying)
        {
            return;
        }

        // The source stops only when this fade completes. If another fade replaces it first,
        // playback continues.
        StartFade(0f, fadeTime, () =>
        {
            source.Stop();
        });
    }

    /// <summary>
    /// Fade out to volume zero
    /// </summary>
    /// <param name="fadeTime">Fading duration</param>
    public void FadeOut(float fadeTime)
    {
        FadeTo(fadeTime, 0f);
    }

    /// <summary>
    /// Fade in to volume one
    /// </summary>
    /// <param name="fadeTime">Fading duration</param>
    public void FadeIn(float fadeTime)
    {
        // Goes through Play so a stopped source is started before fading.
        Play(fadeTime);
    }

    /// <summary>
    /// Fade to a specific volume (at current relative master volume)
    /// </summary>
    /// <param name="fadeTime">Fading duration</param>
    /// <param name="fadeVolume">Target volume</param>
    public void FadeTo(float fadeTime, float fadeVolume)
    {
        StartFade(fadeVolume, fadeTime, null);
    }

    public void PitchTo(float dt, float pitch)
    {
        StartPitch(pitch, dt, null);
    }

    /// <summary>
    /// Reset the audio player
    /// </summary>
    public void Reset()
    {
        // Cancels both the volume and the pitch fades.
        StopAllCoroutines();
        source.time = 0f;
        source.volume = 0f * masterVolume;
        source.pitch = 1f;
    }

    /// <summary>
    /// Play a track with immediate completion
    /// </summary>
    public void Play()
    {
        Play(0);
    }

    /// <summary>
    /// Stop a track with immediate completion
    /// </summary>
    public void Stop()
    {
        Stop(0);
    }
}
