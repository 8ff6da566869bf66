/*
 * Base for singleton managers with a Load, Restore, Save and Reset cycle; Load and Restore set the
 * flags that subclasses check before they save or restore.
 */
using UnityEngine;

public class Manager<Instance> : Singleton<Instance> where Instance : Singleton<Instance> {

	public bool isLoaded = false;
	public bool isRestored = false;

	public virtual void Load() {
		isLoaded = true;
	}

	public virtual void Save() {
	}

	public virtual void Restore() {
		isRestored = true;
	}

	public virtual void Reset() {
	}

}
