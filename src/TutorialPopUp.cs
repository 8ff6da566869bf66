/*
 * Tutorial viewer with one tab per tutorial group and left/right paging through the selected
 * group's pages. OnPreload clones a tab from the template for each group, keyed by tutorialNumber.
 * OnShow shows only the tabs of completed groups, then repositions the grid. Clicking a tab runs
 * LoadTutorial, which loads the group's pages, shows the first one and moves the activeTab marker
 * under that tab; OnLeft and OnRight step through pages via GoToPage.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPopUp : MISARENPopUp {
    public UILabel labelTitle;
    public UILabel labelDescription;
    public UILabel labelCount;
    public UISprite icon;

    public UIButton buttonClose;
    public UIButton buttonLeft;
    public UIButton buttonRight;
    

    public TutorialTab t_tab;

    public UIGrid grid;
    public Transform activeTab;

    Dictionary<int, TutorialTab> tabs = new Dictionary<int, TutorialTab>();

    TutorialGroup tutorial;
    List<TutorialItem> tutorialPages = new List<TutorialItem>();
    UIAtlas atlas;

	public override void OnPreload () {
		base.OnPreload ();
        
        Load ();
	}

    void Load(){
        t_tab.gameObject.SetActive (true);
        foreach(TutorialGroup tutorialGroup in Singleton<TutorialManager>.instance.tutorialList){
            TutorialTab newTab = (TutorialTab)Instantiate(t_tab, Vector3.zero, Quaternion.identity);
            newTab.icon.spriteName = "icon_tut_" + tutorialGroup.tutorialNumber;
            newTab.tutorialNumber = tutorialGroup.tutorialNumber;
            newTab.transform.SetParent(grid.transform, false);
            // Keyed by tutorialNumber; a repeated number replaces the dictionary entry while the
            // earlier clone stays in the grid.
            tabs[tutorialGroup.tutorialNumber] = newTab;
            newTab.gameObject.SetActive(tutorialGroup.isTutorialComplete);
        }
        t_tab.gameObject.SetActive (false);
    }

    void Unload(){

    }

    public override void OnShow(){
        base.OnShow();
        foreach(TutorialGroup tutorialGroup in Singleton<TutorialManager>.instance.tutorialList){
            // Every group must have a tab from Load; a group added later throws
            // KeyNotFoundException here.
            TutorialTab tab = tabs[tutorialGroup.tutorialNumber];
            tab.gameObject.SetActive(tutorialGroup.isTutorialComplete);
        }
        grid.Reposition();
    }

    void OnDestroy(){
        Unload();
    }

	public void LoadTutorial(int tutorialNumber){
        tutorial = Singleton<TutorialManager>.instance.GetTutorial(tutorialNumber);
        tutorialPages = tutorial.items;

        labelTitle.GetComponent<PYLabel>().SetText(tutorial.title);
        GoToPage(0);

        // Reparenting the marker under the tab makes it move with that tab in the grid.
        activeTab.SetParent(tabs[tutorialNumber].transform, false);
    }

    /// <summary>
    /// Stays -1 until the first tutorial is loaded.
    /// </summary>
    int page = -1;

    /// <summary>
    /// An out-of-range page returns false and changes nothing, so OnLeft on the first page and
    /// OnRight on the last page do nothing.
    /// </summary>
    bool GoToPage(int page){
        
        if (tutorialPages != null && tutorialPages.Count > 0 && page >= 0 && page < tutorialPages.Count) {
            TutorialItem tutorialPage = tutorialPages [page];
            labelDescription.GetComponent<PYLabel>().SetText(tutorialPage.description);
            // The numerator is the item's own tutorialPage value, not the list index.
            labelCount.text = string.Format ("{0}/{1}", tutorialPage.tutorialPage, tutorialPages.Count);
            icon.spriteName = tutorialPage.icon;
            this.page = page;

            buttonLeft.gameObject.SetActive (page > 0);
            buttonRight.gameObject.SetActive (page < tutorialPages.Count - 1);

            // Descriptions containing the "[-]" colour-end tag are drawn in white, all others in
            // colorBody.
            if (labelDescription.text.Contains ("[-]")) {
                labelDescription.color = Color.white;
            } else {
                labelDescription.color = colorBody;
            }
            return true;
        }
        return false;
    }

    public void OnTabClicked(TutorialTab tab){
        LoadTutorial (tab.tutorialNumber);
    }

    public void OnLeft(){
        GoToPage (page - 1);
    }

    public void OnRight(){
        GoToPage (page + 1);
    }

    public void OnContinue(){
        Back ();
    }

    Color colorBody = new Color(63.0f/255.0f, 55.0f/255.0f, 43.0f/255.0f);
}
