/// <summary>
/// Holds one forced tutorial step's bonus, requirement, text, info position and action, plus a
/// completion flag that CompleteTutorial sets to true; repeat calls change nothing.
/// </summary>
public class TutorialForcedItem : Item
{
    public Bonus bonus;
    public Requirement requirement;
    public string description;
    public TutorialForcedInfo.TutorialForcedInfoPosition infoPosition;
    public TutorialForcedAction tutorialAction;
    public bool isTutorialComplete;

    public int tutorialNumber;

    public void CompleteTutorial()
    {
        if (this.isTutorialComplete)
        {
            return;
        }
        this.isTutorialComplete = true;
    }
}
