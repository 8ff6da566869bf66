/*
 * One tutorial page, tied to its group by tutorialNumber and page.
 */
using UnityEngine;

public class TutorialItem : Item
{
	public string description;
	public string icon;
	public int tutorialNumber;
	public int tutorialPage;
}
