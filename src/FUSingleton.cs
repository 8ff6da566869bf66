/*
 * The first instance to run Awake is kept in instance; later ones have their game objects
 * destroyed.
 */
using UnityEngine;
public class FUSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static public T instance;
    public virtual void Awake()
	{
		if (!instance)
		{
			instance = this as T;
		}
		else
		{
			DestroyObject(this.gameObject);
		}
		DontDestroyOnLoad(this.gameObject);
	}
}
