/*
 * Builds the tutorial menu. Preload clones the template button into the grid once for each
 * tutorial in TutorialManager's list, sets each clone's title and number, and then hides the
 * template. OpenTutorial opens the tutorial behind whichever button was pressed.
 */
using UnityEngine;

public class TutorialOverlay : MISARENOverlay 
{
    public TutorialOverlayButton t_button;
    public UIGrid grid;

    public override void Preload ()
    {
        // The template is activated before cloning so that the copies start out active; it is
        // hidden again once cloning is finished.
        t_button.gameObject.SetActive(true);

        foreach(int i in Singleton<TutorialManager>.instance.tutorialList.ConvertAll(t => t.tutorialNumber))
        {
            TutorialOverlayButton g = Instantiate(t_button) as TutorialOverlayButton;
            g.transform.SetParent(grid.transform, false);
            g.label.text = Singleton<TutorialManager>.instance.GetTutorial(i).title;
            g.tutorialNumber = i;
        }

        t_button.gameObject.SetActive(false);
        // Preloaded after cloning, so the copies' buttons and labels are set up with the rest.
        base.Preload ();
    }

    public void OpenTutorial(TutorialOverlayButton button)
    {
        // The template keeps the default of -1, so only cloned buttons open a tutorial.
        if(button.tutorialNumber >= 0)
        {
            Singleton<TutorialManager>.instance.ShowTutorial(button.tutorialNumber);
        }
    }
}
