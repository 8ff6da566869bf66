/*
 * Runs a fixed sequence of forced tutorial steps read from CSV rows, and shows a hand, an arrow or
 * a popup for each step while blocking other input. Load builds a map that links each menu to the
 * entry that opens it, creates one item per step numbered from 1 in row order, groups the steps by
 * their GROUP column and subscribes to input and UI events. Initialize collects the scene's
 * buttons so that a step can disable all of them except its target, then shows the first
 * unfinished step. Input handlers, Update and requirement completions call NextTutorial.
 * NextTutorial either moves to the next menu level of the current step or completes the step and
 * shows the next one. Save and Restore keep each step's completion flag and the last group shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class TutorialForcedManager : ItemManager<TutorialForcedManager, TutorialForcedItem> {

	public enum TutorialForcedType {
		T_NONE,
		T_HAND_TAPPING,
		T_HAND_MENU,
		T_HAND_TIPS,
		T_HAND_EVENT,
		T_ARROW,
		T_HAND_SCRATCH_CARD,
		T_WAIT,
		T_TUTORIAL,
		T_POPUP,
		T_ARROW_BOOSTBAR,
		T_ARROW_STARPOWER,
		T_HAND_CLOSE_MENU
	}

	public struct UIData {
		public string name;
		public string obj;
		public int index;
		public string key;
	}

	/// <summary>
	/// Maps a menu name to the parsed entry for the button that opens that menu, so GetDataStack
	/// can walk up from a target to the outermost menu.
	/// </summary>
	Dictionary<string, UIData> dictionaryMenuMap = new Dictionary<string, UIData>();

	public delegate void delegateOnTutorialForcedComplete(int tutorialGroup);
	public delegateOnTutorialForcedComplete OnTutorialComplete;

	public TutorialForcedItem currentTutorial;

	TutorialForcedHandTap tutorialHandTap;
	TutorialForcedArrow tutorialArrow;
	TutorialForcedHandScratch tutorialHandScratch;
	TutorialForcedHandSelect tutorialHandSelect;

	[SerializeField] GameObject menuTarget;
	/// <summary>
	/// The remaining menu levels for the current T_HAND_MENU step. The outermost menu is on top and
	/// is popped first.
	/// </summary>
	[SerializeField] Stack<UIData> menuStack;

	/// <summary>
	/// Index is tutorialNumber - 1, because Load numbers steps from 1 in row order.
	/// NextTutorialHelper, the skip logic and SkipToTutorial all rely on this.
	/// </summary>
	List<TutorialForcedItem> tutorials = new List<TutorialForcedItem>();
	Dictionary<int, List<TutorialForcedItem>> tutorialGroupDictionary = new Dictionary<int, List<TutorialForcedItem>>();
	List<PYButton> listButtons = new List<PYButton>();
	List<PYButton> listButtonsPopUp = new List<PYButton>();

	public int currentTutorialGroup;
	public bool isReady;

	/// <summary>
	/// Joins the keys in pop order, outermost menu first. For example, a stack holding Main on top
	/// of Shop gives "Main&gt;&gt;Shop&gt;&gt;".
	/// </summary>
	string GetDataString(Stack<UIData> stack)
	{
		string sum = string.Empty;
		foreach(UIData i in stack)
		{
			sum += i.key + ">>";
		}

		return sum;
	}

	Stack<UIData> GetDataStack(string input)
	{
		return GetDataStack(GetData(input));
	}

	Stack<UIData> GetDataStack(UIData data)
	{
		Stack<UIData> stack = new Stack<UIData>();
		GetDataStack(data, ref stack);

		return stack;
	}

	/// <summary>
	/// Pushes the entry first and its opener after it, so the outermost menu ends up on top. For
	/// example, if the map has Shop -&gt; Main and no entry for Main, "Shop[btn](2)" yields pops of
	/// Main and then Shop.
	/// </summary>
	void GetDataStack(UIData data, ref Stack<UIData> stack)
	{
		stack.Push(data);
		if(dictionaryMenuMap.ContainsKey(data.name))
		{
			GetDataStack(dictionaryMenuMap[data.name], ref stack);
		}
	}

	/// <summary>
	/// Splits a key such as "menu_shop[btn_buy](3)" into obj "btn_buy" and index 3, and keeps
	/// "menu_shop" as name. Each matched part is removed before the next one is parsed. The full
	/// input is kept as key for error messages.
	/// </summary>
	UIData GetData(string input)
	{
		UIData data = new UIData();
		data.key = input;

		var strMsg = input;
		var strRegex = @"\[([^]]*)\]";
		var myRegex = new Regex(strRegex);

		var m = myRegex.Match(strMsg);
		if (m.Groups.Count>1){
			data.obj = m.Groups[1].Value;
			strMsg = strMsg.Replace (m.Groups[0].Value, string.Empty);
		}

		var strRegex2 = @"\(([^)]*)\)";
		var myRegex2 = new Regex(strRegex2);

		var m2 = myRegex2.Match(strMsg);
		if (m2.Groups.Count>1){
			data.index = int.Parse(m2.Groups[1].Value);
			strMsg = strMsg.Replace (m2.Groups[0].Value, string.Empty);
		}

		data.name = strMsg;
		return data;
	}

	PYUIObjectExtended GetUI(UIData data)
	{
		PYUIObjectExtended item = Singleton<PYUIController>.instance.Get(data.name) as PYUIObjectExtended;
		return item;
	}

	/// <summary>
	/// An index above 0 is a 1-based item in the UI's scroll view. The item's container is
	/// returned, or the named child when obj is set. With index 0 the result is the UI itself or
	/// its named child.
	/// </summary>
	GameObject GetObject(UIData data)
	{
		PYUIObjectExtended item = Singleton<PYUIController>.instance.Get(data.name) as PYUIObjectExtended;

		if(data.index>0)
		{
			PYScrollView scrollView = item.GetComponentInChildren<PYScrollView>();
			if(scrollView == null)
			{
				Debug.LogError("Can't find scrollview: " + data.key);
			}

			GameObject uiParent = scrollView.items[data.index-1];
			if(string.IsNullOrEmpty(data.obj))
			{
				return scrollView.GetContainerFromItem(uiParent).gameObject;
			}
			else
			{
				PYUIObjectExtended uiParentObject = uiParent.GetComponent<PYUIObjectExtended>();
				if(uiParentObject == null)
				{
					Debug.LogError("Can't find uiItem: " + data.key);
				}
				return uiParentObject.GetObject(data.obj);
			}
		}
		else
		{
			if(!string.IsNullOrEmpty(data.obj))
			{
				return item.GetObject(data.obj);
			}

			return item.gameObject;
		}
	}

	/// <summary>
	/// Skips ahead only while no step of group 0 has been completed. Skipping marks every step
	/// before group 1's first step as complete.
	/// </summary>
	public void SkipBaseTutorial()
	{
		if(!isInProgressForGroup(0))
		{
			SkipToTutorialGroup(1);
		}
		else
		{
			print("base tutorial in progress, skipping cancelled");
		}
	}

	public bool isBaseTutorialComplete{
		get{ return isCompleteForGroup(0); }
	}

	public bool isCompleteForGroup(int tutorialGroup)
	{
		List<TutorialForcedItem> list = tutorialGroupDictionary[tutorialGroup];
		foreach(TutorialForcedItem t in list)
		{
			if(!t.isTutorialComplete)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true as soon as any step of the group is complete, so a partly played group counts
	/// as in progress.
	/// </summary>
	public bool isInProgressForGroup(int tutorialGroup)
	{
		List<TutorialForcedItem> list = tutorialGroupDictionary[tutorialGroup];
		foreach(TutorialForcedItem t in list)
		{
			if(t.isTutorialComplete)
			{
				return true;
			}
		}
		return false;
	}

	TutorialForcedPopUp _popUp;
	/// <summary>
	/// Looked up once from the UI controller and then cached.
	/// </summary>
	public TutorialForcedPopUp popUp
	{
		get{
			if(_popUp == null)
			{
				_popUp = Singleton<PYUIController>.instance.Get<TutorialForcedPopUp>();
			}

			return _popUp;
		}
	}

	/// <summary>
	/// The menu map has to be filled before the step rows are read, because CreateItemFromData
	/// builds T_HAND_MENU stacks from it.
	/// </summary>
	public override void Load()
	{
		jArrayKey = Constants.JSON_KEY_TUTORIAL_FORCED_ARRAY;

		Dictionary<string, string>[] data;
		data = Macro.ReadCSVFile("TutorialForcedData");
		foreach(Dictionary<string, string> dictionary in data)
        {
			string item = dictionary[Constants.CSV_KEY_ITEM];
			string destination = dictionary[Constants.CSV_KEY_VALUE];
			
			dictionaryMenuMap[item] = GetData(destination);
		}

		data = Macro.ReadCSVFile("TutorialForced");
		for(int i =0 ; i < data.Length; i ++)
		{
			Dictionary<string, string> dictionary = data[i];
			TutorialForcedItem item = CreateItemFromData(dictionary);
			item.tutorialNumber = i+1;
			AddItem(item);
			tutorials.Add(item);
		}

		tutorialHandTap = GameObject.FindObjectOfType<TutorialForcedHandTap>();
		tutorialHandSelect = GameObject.FindObjectOfType<TutorialForcedHandSelect>();
		tutorialArrow = GameObject.FindObjectOfType<TutorialForcedArrow>();
		tutorialHandScratch = GameObject.FindObjectOfType<TutorialForcedHandScratch>();

		TapController.instance.OnTap += OnTap;
		PYUIController.instance.OnShow += OnShow;
		PYUIController.instance.OnHide += OnHide;
		UICamera.onClick += onClick;
		PYUIController.instance.OnLayerUpdate += OnLayerStatusChanged;

		ResetTutorial();

		// NextTutorial ignores every trigger until the profile has loaded and this sets isReady.
		ProfileManager.instance.OnProfileLoaded += 
		()=>{
			isReady = true;
		};

		base.Load();
	}

	bool didInit = false;
	PYUIObjectExtended currentUITarget;

	public void Initialize()
	{
		if(didInit)
			return;

		// Only the root of each layer is checked for MISARENPopUp. A popup nested deeper inside a
		// layer has its buttons collected in the normal list.
		foreach (var layerkvp in PYUIController.instance.dictionary)
		{
			PYUIObject layer = layerkvp.Value;

			if(layer!=null && layer.gameObject!=null)
				ProcessChild(layer.transform);
		}		

		TryShowNextTutorial();
	}

	void ProcessChild(Transform child)
	{
		// A TestUI object is skipped together with its whole subtree.
		if(child.tag=="TestUI")
		{
			return;
		}
		// Buttons under a MISARENPopUp go to a separate list. That list is only ever re-enabled in
		// bulk, never disabled in bulk.
		if(child.GetComponent<MISARENPopUp>())
		{
			ProcessChildPopUp(child);
		}
		else
		{
			ProcessChildNormal(child);
		}
	}

	void ProcessChildNormal(Transform child)
	{
		PYButton button = child.GetComponent<PYButton>();

		if(button!=null)
		{
			listButtons.Add(button);
		}

		foreach(Transform t in child)
		{
			ProcessChildNormal(t);
		}
	}

	void ProcessChildPopUp(Transform child)
	{
		PYButton button = child.GetComponent<PYButton>();
		
		if(button!=null)
		{
			listButtonsPopUp.Add(button);
		}
		
		foreach(Transform t in child)
		{
			ProcessChildPopUp(t);
		}
	}

	void SetButtonDisabledColor(Color color)
	{
		foreach(PYButton button in listButtons)
		{
			button.disabledColor = color;
		}
		foreach(PYButton button in listButtonsPopUp)
		{
			button.disabledColor =color;
		}
	}

	void SetButtonsEnabled(bool enabled)
	{
		foreach(PYButton button in listButtons)
		{
			button.SetButtonEnabled(enabled);
		}
		if(enabled)
		{
			foreach(PYButton button in listButtonsPopUp)
			{
				button.SetButtonEnabled(enabled);
			}
		}
	}

	/// <summary>
	/// Used on a popup target: ShowHandSelect(UIData) disables the popup's own buttons, and onClick
	/// enables them again.
	/// </summary>
	void SetButtonsEnabled(bool enabled, Transform child)
	{
		PYButton button = child.GetComponent<PYButton>();
	
		if(button!=null)
		{
			button.SetButtonEnabled(enabled);
		}
		foreach(Transform t in child)
		{
			SetButtonsEnabled(enabled, t);
		}
	}

	void ResetMenuStack(){
		menuTarget = null;
		menuStack = null;
	}

	/// <summary>
	/// Tip steps finish once no tips are left. The boost bar arrow follows the bar's fill position
	/// every frame, and the menu hand is repositioned while it is visible, because its target can
	/// move.
	/// </summary>
	void Update(){
		if(currentTutorial!=null)
		{
			switch(currentTutorial.tutorialAction.type)
			{
				case TutorialForcedType.T_HAND_TIPS:
				{
					if(GameEventController.instance.TipCount <= 0)
					{
						NextTutorial();
					}
				}break;
				case TutorialForcedType.T_ARROW_BOOSTBAR:
				{
					Vector3 pos = GameController.instance.statusBar.boostBar.FillPosition();
					
					tutorialArrow.transform.position = pos;
				}break;
			}


			if (menuTarget != null)
			{
				if (tutorialHandSelect.isShown)
				{
					PositionHandSelect();
				}
			}
		}
	}

	/// <summary>
	/// Menu, event and close-menu steps advance only when the exact highlighted object is clicked.
	/// </summary>
	void onClick(GameObject go){
		if (currentTutorial == null)
		{
			return;
		}

		switch(currentTutorial.tutorialAction.type)
		{
			case TutorialForcedType.T_HAND_MENU:
			case TutorialForcedType.T_HAND_EVENT:
			case TutorialForcedType.T_HAND_CLOSE_MENU:
			{
				if(go == menuTarget)
				{
					print ("hit " + menuTarget + " in onClick");

					// Undoes the per-popup disable from ShowHandSelect(UIData). The bulk
					// SetButtonsEnabled(false) call leaves popup buttons alone.
					if(currentUITarget!=null && currentUITarget.GetComponent<MISARENPopUp>())
					{
						SetButtonsEnabled(true, currentUITarget.transform);
					}
					NextTutorial();
				}
			}break;
		}
	}

	void OnLayerStatusChanged(PYUILayer layer, bool isShow)
	{
		if (currentTutorial == null)
		{
			return;
		}

		switch(currentTutorial.tutorialAction.type)
		{
			// A close-menu step also finishes when the overlay layer is disabled, even if the
			// highlighted button was not clicked.
			case TutorialForcedType.T_HAND_CLOSE_MENU:
			{
				if(!layer.isEnabled)
				{
					if(layer.name == Constants.UI_LAYER_OVERLAY)
					{	
						NextTutorial();
					}
				}
			}break;
		}
	}

	void OnTap()
	{
		if (currentTutorial == null)
		{
			return;
		}

		switch(currentTutorial.tutorialAction.type)
		{
			case TutorialForcedType.T_HAND_TAPPING:
			{
				// A tapping step with a positive value finishes on a timer started in ShowHandTap,
				// so taps only finish steps whose value is 0 or below.
				if(currentTutorial.tutorialAction.value <=0)
				{
					NextTutorial();
				}
			}break;
		}
	}
	
	void OnShow(PYUIObject ui)
	{
		if(currentUITarget != null)
		{
			if(ui != currentUITarget)
			{
				// Set when a UI other than the current menu target is shown. Every OnHide clears
				// it.
				isPaused = true;
			}
		}
	}
	
	void OnHide(PYUIObject ui)
	{
		isPaused = false;

		if (currentTutorial == null)
		{
			return;
		}

		switch(currentTutorial.tutorialAction.type)
		{
			// T_TUTORIAL and T_POPUP steps finish when the popup they opened is closed.
			case TutorialForcedType.T_TUTORIAL:
			{
				if(ui.GetComponent<TutorialPopUp>()!=null)
				{
					NextTutorial();
				}
			}
			break;
			case TutorialForcedType.T_POPUP:
			{
				if(ui.GetComponent<TutorialForcedPopUp>()!=null)
				{
					NextTutorial();
				}
			}
			break;
		}
	}

	/// <summary>
	/// An empty TYPE gives T_NONE. Any other TYPE must be an exact enum name, otherwise Enum.Parse
	/// throws. SKIP and GROUP are read as floats and truncated to ints.
	/// </summary>
	TutorialForcedItem CreateItemFromData(Dictionary<string, string> data)
	{
		string strType = null;
		data.TryGetValue(Constants.CSV_KEY_TYPE, out strType);
		TutorialForcedType type = TutorialForcedType.T_NONE;
		if(!string.IsNullOrEmpty(strType))
		{
			type = (TutorialForcedType)Enum.Parse(typeof(TutorialForcedType), strType);
		}
		// Each step is a child GameObject of the manager that holds both the item and its action
		// component.
		GameObject obj = new GameObject();
		obj.transform.parent = gameObject.transform;
		TutorialForcedItem tutorial = obj.AddComponent<TutorialForcedItem>();
		tutorial.tutorialAction = obj.AddComponent<TutorialForcedAction>();
		tutorial.tutorialAction.type = type;
		tutorial.tutorialAction.skipValue = (int)Macro.TryGetFloat(data, "SKIP");
		tutorial.tutorialAction.group = (int)Macro.TryGetFloat(data, "GROUP");
		obj.name = tutorial.itemName = data[Constants.CSV_KEY_ITEM];
		tutorial.bonus = BonusManager.instance.GetBonus(data);
		tutorial.requirement = RequirementManager.instance.GetRequirement(data);

		if(data.ContainsKey(Constants.CSV_KEY_DESCRIPTION))
		{
			tutorial.description = data[Constants.CSV_KEY_DESCRIPTION];
		}

		string value = null;
		data.TryGetValue(Constants.CSV_KEY_VALUE, out value);
		if(!string.IsNullOrEmpty(value))
		{
			tutorial.tutorialAction.AddValue(value);
		}

		// Menu paths are resolved once here, at load time, into a stack stored on the action.
		if(tutorial.tutorialAction.type == TutorialForcedType.T_HAND_MENU)
		{
			tutorial.tutorialAction.menuStack = GetDataStack(tutorial.tutorialAction.valueString);
			tutorial.tutorialAction.menuStackString = GetDataString(tutorial.tutorialAction.menuStack);
		}

		string positionValue = null;
		data.TryGetValue("INFO_POSITION", out positionValue);
		// An explicit INFO_POSITION wins. Otherwise the text goes to the Bottom for steps with a
		// popup and to the Top for the rest.
		if(!string.IsNullOrEmpty(positionValue))
		{
			TutorialForcedInfo.TutorialForcedInfoPosition tutorialInfoPosition = (TutorialForcedInfo.TutorialForcedInfoPosition) Enum.Parse(typeof(TutorialForcedInfo.TutorialForcedInfoPosition), positionValue);
			tutorial.infoPosition = tutorialInfoPosition;
		}
		else if(tutorial.tutorialAction.hasPopUp)
		{
			tutorial.infoPosition = TutorialForcedInfo.TutorialForcedInfoPosition.Bottom;
		}
		else
		{
			tutorial.infoPosition = TutorialForcedInfo.TutorialForcedInfoPosition.Top;
		}

		if(!tutorialGroupDictionary.ContainsKey(tutorial.tutorialAction.group))
		{
			tutorialGroupDictionary[tutorial.tutorialAction.group] = new List<TutorialForcedItem>(); 
		}

		// Steps are added in row order, so list[0] of each group is its lowest-numbered step.
		tutorialGroupDictionary[tutorial.tutorialAction.group].Add(tutorial);

		return tutorial;
	}

	void TryShowNextTutorial()
	{
		// Group numbers are used as loop indices, so every number from currentTutorialGroup up to
		// the group count minus one has to exist as a key. When a group has nothing left to show,
		// the next group is tried.
		for(int i = currentTutorialGroup; i < tutorialGroupDictionary.Values.Count; i++)
		{
			if(TryShowNextTutorialForGroup(i))
			{
				break;
			}
		}
	}

	bool TryShowNextTutorialForGroup(int tutorialGroup)
	{
		print ("try show tutorial group " + tutorialGroup);
		List<TutorialForcedItem> list = tutorialGroupDictionary[tutorialGroup];
		TutorialForcedItem tutorial = null;
		
		foreach(TutorialForcedItem i in list)
		{
			if(!i.isTutorialComplete)
			{
				tutorial = i;
				break;
			}
		}
		
		if(tutorial!=null)
		{
			// A positive skip of n completes this step and the n - 1 steps after it, then shows n
			// steps ahead. For example, step 5 with SKIP 2 completes steps 5 and 6 and shows step
			// 7. A negative skip only jumps back: SKIP -1 on step 5 shows step 4.
			int skipValue = tutorial.tutorialAction.skipValue;
			if(skipValue != 0)
			{
				if(skipValue > 0)
				{
					for(int i = 0; i<skipValue; i++)
					{
						TutorialForcedItem t = tutorials[tutorial.tutorialNumber+i-1];
						t.CompleteTutorial();
					}
				}

				tutorial = tutorials[tutorial.tutorialNumber - 1 + skipValue];
			}
		}

		if(tutorial!=null)
		{
			ShowTutorial(tutorial);
			return true;
		}
		else
		{
			CompleteGroup(currentTutorialGroup);
			return false;
		}
	}

	void HandleTutorialAction(TutorialForcedAction action)
	{
		// Only T_NONE and T_TUTORIAL leave input free. Every other type blocks all buttons, and
		// ShowHandSelect re-enables just the target.
		if(action.type == TutorialForcedType.T_NONE
		   	|| action.type == TutorialForcedType.T_TUTORIAL)
		{
			SetButtonsEnabled(true);
		}
		else
		{
			SetButtonsEnabled(false);
		}

		switch(action.type)
		{
			case TutorialForcedType.T_NONE:
			{
				// A T_NONE step only shows its text and bonus, then moves on at once.
				NextTutorial();	
			}
			break;
			case TutorialForcedType.T_HAND_TIPS:
			{
				ShowHandTips();
			}
			break;
			case TutorialForcedType.T_HAND_TAPPING:
			{
				ShowHandTap();
			}
			break;
			case TutorialForcedType.T_HAND_EVENT:
			{
				GameUI.ButtonType type = (GameUI.ButtonType)Enum.Parse(typeof(GameUI.ButtonType), action.valueString);
				ShowHandSelect(GameController.instance.gameUI.GetButton(type).gameObject);
			}
			break;
			case TutorialForcedType.T_HAND_MENU:
			{
				ShowHandSelectForMenu(action.menuStack);
			}
			break;
			case TutorialForcedType.T_HAND_CLOSE_MENU:
			{
				ShowHandCloseMenu();
			}
			break;
			case TutorialForcedType.T_HAND_SCRATCH_CARD:
			{
				ShowHandScratch();
			}
			break;
			case TutorialForcedType.T_WAIT:
			{
				TutorialWait(action.value);
			}
			break;
			case TutorialForcedType.T_TUTORIAL:
			{
				// The one-second delay comes before hiding all UI and opening the numbered
				// tutorial. The step finishes in OnHide when that popup closes.
				DoAfterTime(1f, ()=>{
					PYUIController.instance.HideAll();
					TutorialManager.instance.ShowTutorial((int)action.value);
				});
			}
			break;
			case TutorialForcedType.T_POPUP:
			{
				PYUIController.instance.Show<TutorialForcedPopUp>().ShowText(currentTutorial.description);
			}
			break;
			case TutorialForcedType.T_ARROW:
			{
			}
			break;
			case TutorialForcedType.T_ARROW_STARPOWER:
			{
				// worldCorners[1] is the top-left corner of an NGUI widget, so the arrow sits 0.05
				// world units above the label's top edge, centred on the label.
				UIWidget widget = GameController.instance.lowerBar.GetObject("txt_label").GetComponent<UIWidget>();
				Vector3 pos = new Vector3(widget.worldCenter.x, widget.worldCorners[1].y + 0.05f, 0);
				tutorialArrow.transform.position = pos;
				tutorialArrow.Flip(false);
				tutorialArrow.Show();
			}
			break;
			
			case TutorialForcedType.T_ARROW_BOOSTBAR:
			{
				Vector3 pos = GameController.instance.statusBar.boostBar.FillPosition();
				
				tutorialArrow.transform.position = pos;
				tutorialArrow.Flip(true);
				tutorialArrow.Show();
				ShowHandTap();
			}
			break;
		}
	}

	void DoAfterTime(float dt, Action action)
	{
		StartCoroutine(DoAfterTimeHelper(dt, action));
	}

	IEnumerator DoAfterTimeHelper(float dt, Action action)
	{
		yield return new WaitForSeconds(dt);
		action();
	}
	
	void ShowHandTap()
	{
		tutorialHandTap.Show();

		// With a positive value the step finishes after that many seconds, whatever the taps.
		if(currentTutorial.tutorialAction.value > 0f)
		{
			TutorialWait(currentTutorial.tutorialAction.value);
		}
	}
	
	void ShowHandTips()
	{
		tutorialHandSelect.transform.localPosition = new Vector3(0.1f, -3.2f, 0f);
		tutorialHandSelect.Show();
	}
	
	void ShowHandCloseMenu()
	{
		// The hand goes on the pull-down button for the pull-up overlay or on the menu button for
		// the menu overlay. For any other UI the target is null, so no hand is shown.
		PYUIObject currentObject = PYUIController.instance.currentObject;

		GameObject uiObject = null;
		if(currentObject.GetComponent<UI_overlay_pull_up>())
		{
			uiObject = PYUIController.instance.Get<UI_pull_up>().GetObject("btn_pull_down");
		}
		else if (currentObject.GetComponent<MISARENOverlay>())
		{
			uiObject = PYUIController.instance.Get<UI_status_bar>().GetObject("btn_menu");
		}
		ShowHandSelect(uiObject);
	}
	
	void ShowHandScratch()
	{
		tutorialHandScratch.Show();
	}

	/// <summary>
	/// RemoveMenus runs before the first pop so the hand starts at the menu that is already open,
	/// not at the outermost one.
	/// </summary>
	void ShowHandSelectForMenu(Stack<UIData> stack){
		menuStack = stack;
		RemoveMenus();
		ShowHandSelectNextInStack();
	}

	bool ShowHandSelectNextInStack()
	{
		// make sure we are still on the menu tutorial action, because if we skipped we need to break out
		if (currentTutorial.tutorialAction.type != TutorialForcedType.T_HAND_MENU)
		{
			return false;
		}
		// Returning false tells NextTutorialHelper that this step has no menu levels left and can
		// be completed.
		if(menuStack!=null && menuStack.Count>0)
		{
			UIData data = menuStack.Pop();
			print("show next in stack: " + data.name);
			StartCoroutine(TryShowHandSelect(data));
			return true;
		}
		return false;
	}

	bool ShowHandSelect(UIData data)
	{
		currentUITarget = GetUI (data);

		// The bulk disable skips popup buttons, so a popup target's buttons are disabled here
		// before its single target is enabled.
		if(currentUITarget!=null && currentUITarget.GetComponent<MISARENPopUp>())
		{
			SetButtonsEnabled(false, currentUITarget.transform);
		}

		return ShowHandSelect(GetObject(data));
	}


	bool ShowHandSelect(GameObject target)
	{
		// An inactive target returns false, so TryShowHandSelect waits and tries again.
		if(target!=null && target.activeInHierarchy)
		{
			print ("menu target " + target.name);
			menuTarget = target;
			PositionHandSelect();
			tutorialHandSelect.Show();
			PYButton pyButton = menuTarget.GetComponent<PYButton>();
			if(pyButton!=null)
			{
				pyButton.SetButtonEnabled(true);
			}
			return true;
		}

		return false;
	}

	void RotateHandSelect()
	{
		UIWidget widget = menuTarget.GetComponent<UIWidget>();
		if(widget!=null)
		{
			// When the target sticks out past the screen vertically, the hand points from the
			// right instead of from below.
			if(Singleton<PYGameLayerController>.instance.GetOffscreenAmount(widget).y > 0 )
			{
				tutorialHandSelect.SetRotation(TutorialForcedHand.TutorialForcedHandRotation.Right);
			}
			else
			{
				tutorialHandSelect.SetRotation(TutorialForcedHand.TutorialForcedHandRotation.Bottom);
			}
		}
	}

	void PositionHandSelect()
	{
		RotateHandSelect();

		PYButton pyButton = menuTarget.GetComponent<PYButton>();
		if(pyButton!=null
			&& pyButton.labels.Count>0)
		{
			UIWidget widget = menuTarget.GetComponent<UIWidget>();
			Vector3 c = widget.worldCenter;
			Vector3 corner = widget.worldCorners[3];

			// worldCorners[3] is the bottom-right corner. The hand goes all the way to the corner
			// in x, minus 0.05, and 40% of the way down in y. For example, centre (0,0,0) and
			// corner (1,-0.5,0) give (0.95,-0.2,0).
			tutorialHandSelect.transform.position = c + Vector3.Scale(corner - c, new Vector3(1f, 0.4f, 0)) + new Vector3(-0.05f, 0, 0f);
		}
		else
		{
			tutorialHandSelect.transform.position = menuTarget.transform.position;
		}
	}

	IEnumerator TryShowHandSelect(UIData mn)
	{
		bool didShow = false;

		// Makes up to 4 attempts, 0.5 s apart, and waits longer while isEnabled is false. After
		// the last failure the remaining menu levels are dropped and the step is advanced.
		for(int i = 0; i<4; i++)
		{
			if(ShowHandSelect(mn))
			{
				print ("Show hand select " + (i+1));
				didShow = true;
				break;
			}
			
			print ("Try show hand select " + (i+1));

			yield return new WaitForSeconds(0.5f);

			while(!isEnabled)
			{
				yield return new WaitForSeconds(0.5f);
			}
		}

		if(!didShow)
		{
			ResetMenuStack();
			NextTutorial();
		}

		yield return null;
	}

	void RemoveMenus()
	{
		if(PYUIController.instance.currentObject == null)
			return;

		// Counts entries from the top until one names the UI that is currently shown, then pops
		// only those outer entries. For example, with Main, Shop, Item from the top and Shop open,
		// Main is popped. If there is no match, or an entry with an empty name comes first,
		// nothing is popped.
		int found = 0;
		bool doBreak = false;
		foreach(UIData data in menuStack)
		{
			if(string.IsNullOrEmpty(data.name))
			{
				break;
			}

			if(PYUIController.instance.currentObject.name == data.name)
			{
				doBreak = true;
				break;
			}
			found++;
		}

		for(; doBreak && found>0; found--)
		{
			UIData data = menuStack.Pop();
			print("Removed menu from stack: " + data.name);
		}
	}

	void TutorialWait(float dt)
	{
		StartCoroutine(TutorialWaitHelper(dt));
	}

	IEnumerator TutorialWaitHelper(float dt)
	{
		print ("wait " + dt);
		yield return new WaitForSeconds(dt);
		NextTutorial();
	}

	// hide hands
	void HideHands()
	{
		tutorialHandSelect.Hide();
		tutorialHandTap.Hide();
		tutorialArrow.Hide();
	}

	void NextTutorial()
	{
		if(!isReady)
			return;

		if(currentTutorial == null)
			return;

		// Any requirement's OnComplete calls this method, but only the current step's requirement
		// decides whether it advances.
		bool requirementStatus = (currentTutorial.requirement == null) || 
			((currentTutorial.requirement != null) && currentTutorial.requirement.isComplete);

		if(!requirementStatus)
			return;

		// Cleared so that repeated triggers in the same frame are ignored until NextTutorialHelper
		// sets it again.
		isReady = false;

		print("Showing Next Tutorial: " + currentTutorial.tutorialNumber);
		// The helper is started by name so that this call can stop a pending run before starting a
		// new one.
		StopCoroutine("NextTutorialHelper");
		StartCoroutine("NextTutorialHelper");
	}
	
	IEnumerator NextTutorialHelper()
	{
		yield return new WaitForEndOfFrame();

		GameController.instance.tutorialForcedInfo.HideTutorialText();
		HideHands();

		// A menu step with levels left stays on the same step. Only the next hand is shown.
		if(ShowHandSelectNextInStack())
		{
			isReady = true;
		}
		else
		{
			currentTutorial.CompleteTutorial();
			print("Completed Forced Tutorial " + currentTutorial.tutorialNumber);

			ResetMenuStack();

			bool isLast = (currentTutorial.tutorialNumber == tutorials.Count);
			
			if(!isLast)
			{
				// Because tutorialNumber is 1-based, it is also the list index of the following
				// step.
				TutorialForcedItem newTutorial = tutorials[currentTutorial.tutorialNumber];
				
				// Menu-to-menu transitions skip the 0.3 s pause, so the hand moves straight to the
				// next path.
				if(newTutorial.tutorialAction.type == TutorialForcedType.T_HAND_MENU
                	&& currentTutorial.tutorialAction.type == TutorialForcedType.T_HAND_MENU)
				{
					
				}
				else
				{
					yield return new WaitForSeconds(0.3f);
				}

				isReady = true;
				ShowTutorial(newTutorial);
			}
			else
			{
				print("Final tutorial complete");
				CompleteGroup(currentTutorial.tutorialAction.group);
				ResetTutorial();
				SetButtonsEnabled(true);
			}
		}
	}

	/// <summary>
	/// Every step before tutorialNumber is marked complete. Completion of the steps from there on
	/// is left unchanged.
	/// </summary>
	public void SkipToTutorial(int tutorialNumber)
	{
		int index = tutorialNumber-1;
		for(int i = 0; i < index; i ++)
        {
			TutorialForcedItem item = tutorials[i];
			item.CompleteTutorial();
		}
		
		ResetTutorial();
		ShowTutorial(tutorials[index]);
	}

	public void SkipToTutorialGroup(int tutorialGroup)
	{
		List<TutorialForcedItem> list = tutorialGroupDictionary[tutorialGroup];
		TutorialForcedItem t = list[0];
		
		SkipToTutorial(t.tutorialNumber);
	}

    public void SkipTutorialGroup(int tutorialGroup)
    {
        List<TutorialForcedItem> list = tutorialGroupDictionary[tutorialGroup];
        foreach (TutorialForcedItem t in list)
        {
            t.CompleteTutorial();
        }
        // Showing the group's last step runs its bonus and action. ResetTutorial then hides the
        // hands and the text that were shown.
        SkipToTutorial(list[list.Count - 1].tutorialNumber);
        
        ResetTutorial();
        CompleteGroup(tutorialGroup);
    }

	void ShowTutorial(TutorialForcedItem tutorial)
	{
		// Moving into another group fires completion for the old group and records the new group,
		// which Save stores.
		bool isNewGroup = (currentTutorial!=null && tutorial.tutorialAction.group != currentTutorial.tutorialAction.group);
		if(isNewGroup)
		{
			CompleteGroup(currentTutorial.tutorialAction.group);
			currentTutorialGroup = tutorial.tutorialAction.group;
		}

		currentTutorial = tutorial;
		updateTutorialProgress();

		if(currentTutorial.requirement!=null)
		{
			currentTutorial.requirement.ResetInfo();
		}

		print("Show Forced Tutorial " + tutorial.tutorialNumber + " " + tutorial.itemName);

		if(tutorial.bonus!=null)
        {
            switch (tutorial.bonus.type)
            {
                // Premium bonuses are activated only while still locked. Every other bonus type is
                // activated each time its step is shown.
                case BonusManager.BonusType.BONUS_PREMIUM:
                case BonusManager.BonusType.BONUS_PREMIUM_NOANIM:
				{
					if(!tutorial.bonus.isUnlocked)
					{
						tutorial.bonus.Activate();
					}
				}
				break;
				default:
				{
					tutorial.bonus.Activate();
				}
				break;	
			}
		}

		string text = tutorial.bonus != null
			? Macro.DescriptionString(tutorial.description, tutorial.bonus)
			: Macro.DescriptionString(tutorial.description, tutorial.requirement);

		GameController.instance.tutorialForcedInfo.ShowTutorialText(text, -1f, tutorial.infoPosition);
		HandleTutorialAction(tutorial.tutorialAction);
	}

	// use this to return to proper state for main game
	void ResetTutorial()
	{
		HideHands();
		ResetMenuStack();
		GameController.instance.tutorialForcedInfo.HideTutorialText();
	}

	void CompleteGroup(int group)
	{
		if(OnTutorialComplete!=null)
		{
			OnTutorialComplete(group);
		}
	}

	/// <summary>
	/// Only the current step's requirement tracks progress, and its completion is cleared so it has
	/// to be earned again. All other requirements stop tracking.
	/// </summary>
	void updateTutorialProgress()
	{
		
		foreach(TutorialForcedItem tutorial in this.items.Values)
		{
			if(tutorial != null && tutorial.requirement != null)
			{
				if(tutorial == currentTutorial)
				{
					// current tutorial before it has been completed, show and reset progress
					tutorial.requirement.isComplete = false;
					tutorial.requirement.isProgressEnabled = true;
				}
				else
				{
					tutorial.requirement.isProgressEnabled = false;	
				}
			}
		}	
	}

	public override void Save()
	{
		base.Save();

		ESHelper.SaveValue("LAST_TUTORIAL_GROUP", currentTutorialGroup.ToString());
	}

	public override void Restore()
	{
		base.Restore();

		string strGroup = ESHelper.ReadValue("LAST_TUTORIAL_GROUP");

		if(strGroup != null)
		{
			int outInt = 0;
			// A value that does not parse leaves outInt at 0, so the group falls back to 0.
			int.TryParse(strGroup, out outInt);

			currentTutorialGroup = outInt;
		}
	}

	public override void Reset()
	{
	}

	protected override void OnRestoreItem(TutorialForcedItem item)
	{
		if(item.requirement != null)
		{
			// Finishing a requirement is one of the triggers that advance the tutorial, through
			// NextTutorial's requirement check.
			item.requirement.OnComplete += (theRequirement) =>{
				NextTutorial();
			};
		}
	}

	protected override void SaveItem(TutorialForcedItem item, ItemSavingWrapper itemWrapper)
	{
		Dictionary<string, string> itemDictionary = new Dictionary<string, string>();
		// Only the completion flag is saved, under the unlocked key. RestoreItem reads it back
		// from the same key.
		itemDictionary[Constants.JSON_KEY_UNLOCKED] = FromBool(item.isTutorialComplete);
		
		itemWrapper.items = itemDictionary;
	}
	
	protected override void RestoreItem(TutorialForcedItem item, ItemSavingWrapper itemWrapper)
	{
		Dictionary<string, string> itemDictionary = itemWrapper.items;
		
		item.isTutorialComplete = ToBool(itemDictionary[Constants.JSON_KEY_UNLOCKED]);
	}
}//class
