/*
 * Gives a Spine character a speech bubble, created once, shown above it with a random line for its
 * dialogue type.
 */
using UnityEngine;

public class Character : SpineObject
{
	public DialogueManager.DialogueType dialogueType;

	public SpeechBubble speechBubble;
	
	public virtual void Dialogue(float duration, SpeechBubble.SpeechBubbleDirection dir)
	{
		// instantiate
		if(speechBubble == null)
		{
			speechBubble = Macro.InstantiatePrefab("Animation/Game/SpeechBubble").GetComponent<SpeechBubble>();
		}
		
		speechBubble.transform.parent = transform;
		speechBubble.transform.localPosition = new Vector3(0,5,0);
		
		// set text
        
        speechBubble.Show(duration, dir);
		speechBubble.text = DialogueManager.instance.GetRandomDialogue(dialogueType);
		
		// Depths sit one and two above the character's order, so the label draws over the bubble
		// and both over the character.
		speechBubble.bubble.depth = sortingOrder + 1;
		speechBubble.label.depth = sortingOrder + 2;
	}
}
