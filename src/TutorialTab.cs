/*
 * Holds the icon and group number that TutorialPopUp sets, then reads back when the tab is
 * clicked.
 */
using UnityEngine;

public class TutorialTab : MonoBehaviour {

    public UISprite icon;
    public int tutorialNumber;
}
