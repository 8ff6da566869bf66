/*
 * Loads resources through coroutines on a singleton: URLs via WWW, MP3 audio from the
 * persistent-data archive, and Resources assets asynchronously. Each load reports through a
 * callback once it completes. Loaded clips are kept in lists keyed by filename.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ResourceLoader : Singleton<ResourceLoader>
{
	public delegate void delegateOnAudioLoaded(AudioClip clip);
	public delegate void delegateOnResourceLoaded(UnityEngine.Object resource);
	public delegate void delegateOnURLLoaded(WWW www);

	public string externalPath
	{
		get 
		{
			string path = Application.persistentDataPath + "Archive";
			return path;
		}
	}

	private string atlasPath
	{
		get
		{
			return "Graphics/atlases";
		}
	}

	private string audioPath
	{
		get
		{
			return "Sounds";
		}
	}

	public Dictionary<string, List<AudioClip>> audioClips = new Dictionary<string, List<AudioClip>>();

	public WWW LoadURL(string url, delegateOnURLLoaded OnURLLoaded)
	{
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www, OnURLLoaded));
		return www;
	}

	IEnumerator WaitForRequest(WWW www, delegateOnURLLoaded OnURLLoaded)
	{
		// Yielding the WWW resumes once the download ends; the callback runs only on success, and
		// errors are only logged.
		yield return www;

		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW OK: " + www.text);
			if(OnURLLoaded != null)
			{
				OnURLLoaded(www);
			}
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}    
	}

	public void LoadAudio(string filename, delegateOnAudioLoaded OnAudioLoaded = null)
	{
		if(!audioClips.ContainsKey(filename))
		{
			// The list is created up front, so the key exists before the asynchronous load
			// finishes.
			audioClips[filename] = new List<AudioClip>();
		}

		string path = "file://" + externalPath + "/Sounds/" + filename + ".mp3";

		LoadURL(path, delegate(WWW www) {
			AudioClip clip = www.GetAudioClip(false, true, AudioType.MPEG);
			audioClips[filename].Add(clip);

			if(OnAudioLoaded != null)
			{
				OnAudioLoaded(clip);
			}
		});
	}

	public void UnloadAudio(AudioClip clip)
	{
		// Removes the whole list stored under the clip's name, then destroys the clip.
		audioClips.Remove(clip.name);
		Destroy(clip);
	}
	
	public void LoadResourceAsync(string resourcePath, delegateOnResourceLoaded OnResourceLoaded, Type type = null)
	{
		StartCoroutine(CheckRequest(Resources.LoadAsync(resourcePath, type), OnResourceLoaded));
	}
	
	IEnumerator CheckRequest(ResourceRequest request, delegateOnResourceLoaded OnResourceLoaded)
	{
		// Polls once per frame until the request finishes; the asset passed on is null when
		// nothing was found at the path.
		while (!request.isDone) {
			yield return new WaitForEndOfFrame();
		}

		if(OnResourceLoaded != null)
		{
			OnResourceLoaded(request.asset);
		}
	}
}
