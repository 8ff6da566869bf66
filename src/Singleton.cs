/*
 * MonoBehaviour base that stores the first instance of T to run Awake in a static field and
 * destroys the GameObject of any later copy, optionally keeping the object across scene loads. It
 * also holds paused and disabled flags whose setters call UpdatePaused, and isEnabled is true only
 * when neither flag is set. Subclasses that override Awake must call base.Awake, or instance is
 * never assigned.
 */
using System;
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	public bool isPersistent;

	[SerializeField] bool _isPaused;
	[SerializeField] bool _isDisabled;

	public static T instance;

	public virtual void Awake()
	{
		// singleton
		if (!Singleton<T>.instance)
		{
			Singleton<T>.instance = this as T;
		}
		else
		{
			UnityEngine.Object.DestroyObject(this.gameObject);
		}

		// persistent?
		if( isPersistent ) {
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		}
	}

	public bool isPaused {
		set {
			_isPaused = value;
			UpdatePaused();
		}
	}

	public bool isDisabled {
		set {
			_isDisabled = value;
			UpdatePaused();
		}
	}

	protected bool isEnabled {
		get {
			return !_isDisabled && !_isPaused;
		}
	}

	protected virtual void UpdatePaused() {
		
	}

}
