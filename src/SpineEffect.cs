/*
 * A SpineObject that shows itself at the end of Start and hides when any animation on it
 * completes, calling the OnShow and OnHide hooks for subclasses. isLoaded blocks Show until Start
 * has finished, and isShown keeps repeated Show or Hide calls from running the hooks twice.
 */
using UnityEngine;
using Spine;

public class SpineEffect : SpineObject
{
	public bool isShown;	// visible?

	public void Show()
	{
		if(!isLoaded ) { return; } 	// cant repeat
		if(isShown ) { return; } 	// cant repeat
		isShown = true;				// flag as shown
		OnShow();
	}

	public void Hide()
	{
		if(!isShown ) { return; } 	//can't repeat
		isShown = false;			// flag as hidden
		OnHide();
	}

	protected virtual void OnShow() {
		// override me...
	}

	protected virtual void OnHide() {
		// override me...
	}

	protected override void Start()
	{
		base.Start();
		Show();
	}

	protected override void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		base.OnAnimationComplete(state, trackIndex, loopCount);
		Hide();
	}
}
