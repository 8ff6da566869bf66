/*
 * Holds a button's label and the tutorial number it opens; -1 means no number has been assigned.
 */
using UnityEngine;

public class TutorialOverlayButton : MonoBehaviour 
{
    public UILabel label;

    public int tutorialNumber = -1;
}
