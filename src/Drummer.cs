/*
 * Drummer band member: uses Drummer dialogue and maps idle, play and boost states to its own
 * animations.
 */
using UnityEngine;

public class Drummer : BandMember
{
	protected override void Start()
	{
		base.Start();

		dialogueType = DialogueManager.DialogueType.Drummer;
	}

	// ANIMATIONS

	protected override void Boost()
	{
		animationName = "drum_solo";
	}

	protected override void Idle()
	{
		animationName = "idle";
	}

	protected override void Play()
	{
		animationName = "druming";
	}
}
