/*
 * Base for band characters, driven by a three-value state. Assigning state goes through
 * OnStateChanged, which calls the matching virtual animation hook that subclasses override and
 * then raises OnStateDidChange.
 */
using UnityEngine;

public class BandMember : Character
{
	public enum CharacterState
	{
		Idle,
		Play,
		Boost
	}

	public delegate void delegateOnStateDidChange(CharacterState theState);
	public delegateOnStateDidChange OnStateDidChange;

	private CharacterState _state;
	public CharacterState state
	{
		get
		{
			return _state;
		}
		set 
		{
			OnStateChanged(value);
		}
	}

	bool stateDidChange = false;

	protected override void Start()
	{
		base.Start();

		state = CharacterState.Idle;
	}

	private void OnStateChanged(CharacterState theState)
	{
		// Assigning the current state again does nothing, so hooks and listeners run only on a
		// real change.
		if(_state == theState)
			return;

		_state = theState;

		switch(_state)
		{
		case CharacterState.Idle:
			Idle();
			break;
		case CharacterState.Play:
			Play();
			break;
		case CharacterState.Boost:
			Boost();
			break;
		}

		stateDidChange = true;

		if(stateDidChange)
		{
			if(OnStateDidChange != null)
				OnStateDidChange(_state);

			stateDidChange = false;
		}
	}
		
	protected virtual void Boost()
	{}

	protected virtual void Idle()
	{}

	protected virtual void Play()
	{}	
}
