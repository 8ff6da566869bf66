/*
 * Keyboardist band member: uses Keyboardist dialogue; Play and Boost map to two different playing
 * animations.
 */
using UnityEngine;

public class Keyboardist : BandMember
{
	protected override void Start()
	{
		base.Start();

		dialogueType = DialogueManager.DialogueType.Keyboardist;
	}
		
	protected override void Boost()
	{
		animationName = "play_2";
	}
	
	protected override void Idle()
	{
		animationName = "idle";
	}
	
	protected override void Play()
	{
		animationName = "play_1";
	}
}
