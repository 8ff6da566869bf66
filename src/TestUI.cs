/*
 * Debug panel that turns every public method whose name contains "btn_" into a button, granting
 * currencies, levels, unlocks and events or running resets on demand. OnPreload finds the template
 * button and grid among its children, reads the methods by reflection and clones one labelled
 * button per match. The btn_ methods call straight into the game's singleton managers.
 */
using UnityEngine;
using System.Reflection;

public class TestUI : PYUIObjectExtended {
	UIButton btn;
	UIGrid grid;

	public override void OnPreload ()
	{
		btn = GetComponentInChildren<UIButton>();
		grid = GetComponentInChildren<UIGrid>();

		// GetMethods returns public methods only, inherited ones included, so any public method
		// with "btn_" in its name gets a button.
		MethodInfo[] methodInfos = (typeof(TestUI)).GetMethods ();
		foreach (MethodInfo methodInfo in methodInfos) {
			if (methodInfo.IsPublic && methodInfo.Name.Contains ("btn_")) {
				AddButton (methodInfo.Name);
			}
		}

		base.OnPreload ();
	}

	/// <summary>
	/// Flips the active state of the panel held by GameController.
	/// </summary>
	public void ToggleTestUI(){
		Singleton<GameController>.instance.testUI.gameObject.SetActive (!Singleton<GameController>.instance.testUI.gameObject.activeSelf);
	}

	void AddButton(string name){
		// The template is switched on so the clone starts active, then switched off again so that
		// only the clones show.
		btn.gameObject.SetActive (true);
		GameObject newBtn = Instantiate (btn.gameObject) as GameObject;
		newBtn.name = name;
		// Builds the label from the method name: btn_plus10_Gem becomes "plus10_Gem", then "plus10
		// Gem", then "+10 Gem".
		newBtn.GetComponentInChildren<UILabel>().text = name.Replace("btn_",string.Empty).Replace("_"," ").Replace("plus", "+");
		newBtn.transform.SetParent(grid.transform,false);
		btn.gameObject.SetActive (false);
		grid.Reposition ();
	}

	public void btn_Unlock_Items()
	{
		foreach (var pair in Singleton<PlayerItemManager>.instance.items)
		{
			pair.Value.Unlock();
		}
	}

	public void btn_Unlock_Collectibles()
	{
		foreach (var pair in Singleton<CollectableManager>.instance.items)
		{
			pair.Value.Unlock();
		}
	}

    public void btn_Clear_Data(){
        // Clears PlayerPrefs, reloads the current scene and deletes the ESHelper data.
        PlayerPrefs.DeleteAll();
        Application.LoadLevel(Application.loadedLevel);
        ESHelper.DeleteAll();
    }

    public void btn_Encore(){
        Singleton<ResetManager>.instance.ResetSequence();
    }

    public void btn_Compensation(){
        Singleton<PYUIController>.instance.Show<UI_compensation_popup>();
    }

    public void btn_Retrieve_Data(){
        Singleton<DataMappingController>.instance.RetrieveData();
    }

	public void btn_plusTip(){
		Singleton<GameEventController>.instance.GetGameEvent (GameEventManager.GameEventType.GETip, -1, true);
	}
	public void btn_plusEvent(){
		Singleton<GameEventController>.instance.GetGameEvent (GameEventManager.GameEventType.GEEvent, -1, true);
	}

	public void btn_plusPromo(){
		Singleton<GameEventController>.instance.GetGameEvent (GameEventManager.GameEventType.GEPromotion, -1, true);
	}

    public void btn_plusScratch(){
        Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY, 0);
    }

    public void btn_plusMG(){
        Singleton<MGController>.instance.GetMinigame(MGManager.MGType.MGTapSpeed, true);
    }
    public void btn_plusSP(){
        Singleton<StarPowerManager>.instance.currentStarPowerTask.requirement.Complete();
    }

	public void btn_plus1KT_Cash(){
		// The amount scales with the current tap value: a tapValue of 5 gives 5000.
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, Singleton<TapController>.instance.tapValue*1000, Singleton<GameAnimationController>.instance.DisplayTapCoinAnimation(Singleton<TapController>.instance.tapValue*1000));
	}

	public void btn_plus1MT_Cash(){
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, Singleton<TapController>.instance.tapValue*1000000, Singleton<GameAnimationController>.instance.DisplayTapCoinAnimation(Singleton<TapController>.instance.tapValue*1000000));
	}

	public void btn_plusAlot_Cash(){
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, 1e180, Singleton<GameAnimationController>.instance.DisplayTapCoinAnimation(1e180));
	}

	public void btn_plus10_Gem(){
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.PREMIUM, 10, Singleton<GameAnimationController>.instance.DisplayPremiumAnimation(10));
	}

	public void btn_plus10_VIP(){
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.VIPPASS, 10, Singleton<GameAnimationController>.instance.DisplayVIPPassAnimation(10));
	}

	public void btn_plus500_EP(){
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.RESET, 500, Singleton<GameAnimationController>.instance.DisplayCurrencyAnimation(CurrencyManager.CurrencyType.RESET, 500, default(Vector3), "CurrencyAnimation", PYGameLayerController.PYGameLayerType.AnimationFG));
	}

	public void btn_plus1_level(){
		// The level is raised one step at a time, but OnLevelUp fires only once, with the final
		// level; the 10 and 100 variants below work the same way.
		for(int i=0;i<1;i++) Singleton<LessonManager>.instance.lessonLevel ++;
		if(Singleton<LessonManager>.instance.OnLevelUp!=null)Singleton<LessonManager>.instance.OnLevelUp(Singleton<LessonManager>.instance.lessonLevel);
	}

	public void btn_plus10_level(){
		for(int i=0;i<10;i++) Singleton<LessonManager>.instance.lessonLevel ++;
		if(Singleton<LessonManager>.instance.OnLevelUp!=null)Singleton<LessonManager>.instance.OnLevelUp(Singleton<LessonManager>.instance.lessonLevel);
	}

	public void btn_plus100_level(){
		for(int i=0;i<100;i++) Singleton<LessonManager>.instance.lessonLevel ++;
		if(Singleton<LessonManager>.instance.OnLevelUp!=null)Singleton<LessonManager>.instance.OnLevelUp(Singleton<LessonManager>.instance.lessonLevel);
	}

	public void btn_plus1_Day(){
		// 86400 seconds, one day of offline sales.
		var offlineSeconds = 60 * 60 * 24;
		var cash = 0.0;

		// Sums each merchandise's sales for that span; the total is granted with no animation.
		foreach(Merchandise m in Singleton<MerchandiseManager>.instance.items.Values){
			cash += m.UpdateSales(offlineSeconds);
		}

		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, cash, null);
		Singleton<TimeController>.instance.lastDay = Singleton<TimeController>.instance.lastDay.AddDays(-1);
	}

	public void btn_Rocking_Mode(){
		Singleton<GameController>.instance.statusBar.boostBar.StartBoost();
	}

	public void btn_Login_Bonus(){
		Singleton<LoginBonusManager>.instance.ShowPopUpLoginBonus();
	}

	public void btn_Skip_Tutorial_Base(){
        Singleton<TutorialForcedManager>.instance.SkipTutorialGroup(0);
    }

    public void btn_Skip_Tutorial_Minigame(){
        Singleton<TutorialForcedManager>.instance.SkipTutorialGroup(1);
    }
    public void btn_Skip_Tutorial_All(){
        // every group of the table in turn, numbered from 0
        int groups = 0;
        // The group count is the highest group number plus one. With groups 0, 1 and 3 present,
        // groups 0 to 3 are all skipped, including the absent 2; with no items, nothing is
        // skipped.
        foreach(TutorialForcedItem t in Singleton<TutorialForcedManager>.instance.items.Values) groups = Mathf.Max(groups, t.tutorialAction.group + 1);
        for(int group = 0; group < groups; group++) Singleton<TutorialForcedManager>.instance.SkipTutorialGroup(group);
    }
}
