/*
 * Builds and tracks tutorials. Load reads the Tutorials CSV into page items; rows with a type also
 * create a group keyed by tutorial number, and every page is then attached to its group.
 * Completion is saved per group, and completing a group sets the game value named by its type.
 * TryShowNextTutorial caches the first incomplete group and raises OnTutorialReadyToShow once its
 * requirement, if any, is met; requirements that complete later trigger the same check through
 * OnRestoreItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : ItemManager<TutorialManager, TutorialGroup>
{
    public TutorialGroup nextTutorial = null;

	public delegate void delegateOnTutorialComplete(TutorialGroup tutorial);
	public delegateOnTutorialComplete OnTutorialComplete;

	public delegate void delegateOnTutorialReadyToShow(TutorialGroup tutorial);
	public delegateOnTutorialReadyToShow OnTutorialReadyToShow;

	private Dictionary<int,TutorialGroup> tutorialDictionary = new Dictionary<int,TutorialGroup>();
	public List<TutorialGroup> tutorialList = new List<TutorialGroup>();

	public override void Load()
	{
		// The JSON key and all groups are set before base.Load runs.
		base.jArrayKey = Constants.JSON_KEY_TUTORIAL_ARRAY;
		
		// Create all tutorial items from CSV
		var itemList = new List<TutorialItem>();
		var csv = Macro.ReadCSVFile("Tutorials");
		foreach(var row in csv)
		{
			var item = CreateItemFromData(row);
			itemList.Add(item);
		}	
		
		// add items to their corresponding groups
		foreach(TutorialItem item in itemList)
		{
			// Each page's number needs a group from some row with a type; GetTutorial returns null
			// otherwise.
			var group = GetTutorial(item.tutorialNumber);
			group.items.Add(item);
			item.transform.parent = group.transform;
		}

		base.Load();
	}

	public override void Restore()
	{
		base.Restore();

        foreach (var tutorial in tutorialList)
        {
            // Marks every group complete after restoring; groups restored as incomplete raise
            // completion events and set their game value here.
            tutorial.CompleteTutorial();
        }
	}

	TutorialGroup CreateGroup(int tutorialNumber, string type, string title, Requirement requirement = null)
	{
        // create object
        var go = new GameObject();
        go.transform.parent = this.gameObject.transform;
        var tutorial = go.AddComponent<TutorialGroup>();
        go.name = tutorial.itemName = type;
        // A repeated number replaces the dictionary entry, while tutorialList keeps both groups.
        tutorialDictionary[tutorialNumber] = tutorial;
		tutorial.tutorialNumber = tutorialNumber;
        tutorial.OnTutorialComplete += OnTutorialCompleteHelper;

        // set values

        tutorial.title = title;
        tutorial.type = type;
		tutorial.requirement = requirement;

        // add to our list of items

		AddItem(tutorial);
		tutorialList.Add(tutorial);
		
		return tutorial;
	}

	void OnTutorialCompleteHelper(TutorialGroup group)
	{
		if(OnTutorialComplete != null)
			OnTutorialComplete(group);

		// Enum.Parse needs the type text to match a GameValueType name exactly, or it throws.
		GameValueManager.GameValueType gameValueType = (GameValueManager.GameValueType)System.Enum.Parse(typeof(GameValueManager.GameValueType), group.type);
		GameValueManager.instance.SetValue(gameValueType, 1f);
	}

	/// <summary>
	/// Takes the first incomplete group in list order, which is row order, and keeps it cached in
	/// nextTutorial until it is complete.
	/// </summary>
	public void TryShowNextTutorial()
	{
		// When every group is complete the cache stays as it was, and OnShowTutorial then ignores
		// it.
		if(nextTutorial == null || nextTutorial.isTutorialComplete)
		{
			foreach(TutorialGroup group in tutorialList)
			{
				if(!group.isTutorialComplete)
				{
					nextTutorial = group;
					break;
				}
			}
		}
		
		if(nextTutorial != null)
		{
			bool caseOne = nextTutorial.requirement == null;
			bool caseTwo = nextTutorial.requirement != null && nextTutorial.requirement.isComplete;

			bool displayTutorial = caseOne || caseTwo;
			
			if(displayTutorial)
				OnShowTutorial(nextTutorial);
		}
	}

	public void ShowTutorial(int tutorialNumber)
	{
		TutorialGroup tutorial = GetTutorial(tutorialNumber);
		if(tutorial != null)
		{
			// The group is marked complete before the pop-up opens, so TryShowNextTutorial will
			// not offer it again.
			tutorial.CompleteTutorial();
			print("Show Tutorial " + tutorialNumber);
			var tiPopup = PYUIController.instance.Show<TutorialPopUp>();
			tiPopup.LoadTutorial(tutorialNumber);
		}
	}

	void OnShowTutorial(TutorialGroup group)
	{
		if(!group.isTutorialComplete)
			if(OnTutorialReadyToShow != null)
				OnTutorialReadyToShow(group);
	}
	
	public TutorialGroup GetTutorial(int tutorialNumber)
	{
		TutorialGroup tutorial = null;
		tutorialDictionary.TryGetValue(tutorialNumber, out tutorial);
		return tutorial;
	}
	
    TutorialItem CreateItemFromData(Dictionary<string, string> data)
	{
        // create object
        var go = new GameObject();
        go.transform.parent = gameObject.transform;
        go.name = data[Constants.CSV_KEY_ITEM];
        var tutorialItem = go.AddComponent<TutorialItem>();
        
        // set values

        tutorialItem.itemName = data[Constants.CSV_KEY_ITEM];
		tutorialItem.description = data[Constants.CSV_KEY_DESCRIPTION];
        tutorialItem.icon = tutorialItem.itemName.ToLower();

		// item is named "Tutorial_1_2"
		// for tutorial number 1, page 2
		string[] splits = tutorialItem.itemName.Split('_');
		int.TryParse(splits[1], out tutorialItem.tutorialNumber);
		int.TryParse(splits[2], out tutorialItem.tutorialPage);

		string value = data[Constants.CSV_KEY_VALUE];
		string type = data[Constants.CSV_KEY_TYPE];

		if(!string.IsNullOrEmpty(type))
		{
			// The row's value becomes the group title, and the requirement is read from the same
			// row.
			CreateGroup(tutorialItem.tutorialNumber, type, value, RequirementManager.instance.GetRequirement(data));
		}

		return tutorialItem;
	}

	void updateTutorialProgress()
	{
        foreach (var tutorial in tutorialList)
        {
            if (tutorial != null)
            {
                if (tutorial.requirement != null)
                {
                    // Only the cached next tutorial's requirement tracks progress; a next tutorial
                    // without one is announced directly.
                    if (tutorial == nextTutorial)
                        tutorial.requirement.isProgressEnabled = true;
                    else
                        tutorial.requirement.isProgressEnabled = false;
                }
                else
                {
                    if (tutorial == nextTutorial)
                        OnShowTutorial(tutorial);
                }
            }

        }
	}
		
    protected override void SaveItem(TutorialGroup item, ItemSavingWrapper itemWrapper)
	{
        Dictionary<string, string> tutorialDictionary = new Dictionary<string, string>();
        tutorialDictionary[Constants.JSON_KEY_UNLOCKED] = FromBool(item.isTutorialComplete);
        itemWrapper.items = tutorialDictionary;
	}

    protected override void RestoreItem(TutorialGroup item, ItemSavingWrapper itemWrapper)
    {
        Dictionary<string, string> tutorialDictionary = itemWrapper.items;
        // The unlocked key must be present in the saved data.
        item.isTutorialComplete = ToBool(tutorialDictionary[Constants.JSON_KEY_UNLOCKED]);
    }

    protected override void OnRestoreItem(TutorialGroup item)
    {
        if (item.requirement != null)
            item.requirement.OnComplete += (theRequirement) => { OnShowTutorial(item); };
    }

    /// <summary>
    /// base.Reset is not called, so this leaves tutorial completion unchanged.
    /// </summary>
    public override void Reset()
    {
    }
}
