/*
 * Base for UI screens. Preload runs OnPreload, through Start if the controller has not already
 * preloaded. Show and Hide set isShown and then call the overridable hooks.
 */
using UnityEngine;

public class PYUIObject : MonoBehaviour
{
	public bool didPreload = false;
	public bool destroyOnHide = false;
	
	protected bool isShown;
	
	public virtual void Start ()
	{
		if (!didPreload)
		{
			Preload();
		}
	}
	
	public virtual void Preload ()
	{
		if (didPreload)
		{
			Debug.LogError(name+": preloaded more than once!");
		}
		didPreload = true;
		OnPreload();		
	}
	
	public virtual void Show ()
	{
		isShown = true;
		OnShow();
	}
	
	public virtual void Hide ()
	{
		isShown = false;
		OnHide();
	}
	
	public virtual void OnPreload ()
	{
		
	}
	
	public virtual void OnShow ()
	{
		
	}
	
	public virtual void OnHide ()
	{
		
	}

	public virtual void Back()
	{
	}
}
