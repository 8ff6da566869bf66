/*
 * One tutorial made of page items and an optional unlocking requirement. CompleteTutorial marks it
 * complete once and notifies OnTutorialComplete only on that first call.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialGroup : Item
{
    public delegate void delegateOnTutorialComplete(TutorialGroup tutorial);
	
	public string title;
    public string type;
	public int tutorialNumber;
	public List<TutorialItem> items = new List<TutorialItem>();    
    public bool isTutorialComplete;
	public Requirement requirement;

	public delegateOnTutorialComplete OnTutorialComplete;

	public void CompleteTutorial()
	{
		if(isTutorialComplete)
			return;
		
		isTutorialComplete = true;

		if(OnTutorialComplete != null)
			OnTutorialComplete(this);
	}
}
