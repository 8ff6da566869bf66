/*
 * Guitarist band member: uses the Bassist dialogue type and maps each state to an idle, play or
 * boost animation.
 */
using UnityEngine;

public class Guitarist : BandMember
{
	protected override void Start()
	{
		base.Start();

		dialogueType = DialogueManager.DialogueType.Bassist;
	}

	// ANIMATIONS

	protected override void Boost()
	{
		animationName = "boost";
	}

	protected override void Idle()
	{
		animationName = "idle";
	}

	protected override void Play()
	{
		animationName = "play";
	}
}
