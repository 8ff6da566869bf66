/*
 * Spine-driven box that plays its animation with an opening sound when unwrapped, and replays it
 * with the sound stopped when wrapped. A state set before Start is held until the animation is
 * ready. When an animation completes in the Unwrapped state, the one-shot OnOpen callback fires
 * and the state returns to None.
 */
using UnityEngine;

public class TipBoxAnimation : SpineObject {
	public enum WrapState
	{
		None,
		Wrapped,
		Unwrapped,
	}
	private WrapState _state;
	public WrapState state
	{
		get { return _state; }
		set
		{
			// From None any value passes, including None again; from another state, setting the
			// same value is ignored.
			if (_state == WrapState.None || _state != value)
			{
				_state = value;
				if (isReady)
				{
					UpdateWrapState();
				}
			}
		}
	}
	
	public delegate void delegateOnWrapStateChanged(WrapState state);
	public delegateOnWrapStateChanged OnWrapStateChanged;

	public delegate void delegateOnOpen(TipBoxAnimation anim);
	public delegateOnOpen OnOpen;

	private bool isReady;
	
	private PYAudioPlayer sfx;
	
	protected override void Start()
	{
		base.Start();
		spine.skeletonAnimation.state.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount) {
			if (this.state == WrapState.Unwrapped) {
				if (OnOpen != null) {
					OnOpen(this);
					OnOpen = null;
				}
				// Returning to None after the open lets the next Unwrap or Wrap go through.
				this.state = WrapState.None;
			}
		};

		isReady = true;
		UpdateWrapState();
	}
	
	private void UpdateWrapState()
	{

		switch(state)
		{
			case WrapState.Unwrapped:
				sfx = Singleton<PYAudioController>.instance.GetSoundEffect("box_opening_sound", false, 1f);
				sfx.Play(0);
				
				spine.skeletonAnimation.state.ClearTracks();
				spine.RunAnimation(spine.animationNames[0], false, 0f, false);
				break;
			case WrapState.Wrapped:
				if(sfx != null) sfx.Stop(0f);
				spine.skeletonAnimation.state.ClearTracks();
				spine.RunAnimation(spine.animationNames[0], false, 0f, true);
				break;
		}
		
		if (OnWrapStateChanged != null)
		{
			OnWrapStateChanged(state);
		}
	}
	
	public void Unwrap(delegateOnOpen OnOpen = null)
	{
		state = WrapState.Unwrapped;
		if (OnOpen != null)
		{
			this.OnOpen = OnOpen;
		}
	}
	
	public void Wrap()
	{
		state = WrapState.Wrapped;
	}
}
