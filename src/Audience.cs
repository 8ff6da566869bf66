/*
 * Base for crowd characters, drawn on the audience sorting layer with audience dialogue; Clap,
 * Idle and Play are empty hooks.
 */
using UnityEngine;

public class Audience : Character
{	
	#region Unity Functions

	protected override void Start ()
	{
		base.Start ();
		spine.sortingLayer = Constants.SORTING_LAYER_AUDIENCE;
		dialogueType = DialogueManager.DialogueType.Audience;
	}

	#endregion

	#region Character Overrides

	public virtual void Clap()
	{}

    public virtual void Idle()
    { }

    public virtual void Play()
    { }

	#endregion
}
