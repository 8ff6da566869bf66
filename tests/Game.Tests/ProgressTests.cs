using UnityEngine;
using Xunit;

/// <summary>
/// Progress that stays with the player: upgrade items and the stage that shows them, collectables,
/// career goals, the encore, statistics, saving, the intro comic and the forced tutorial.
/// </summary>
public class ProgressTests : GameTest
{
	static PlayerItem Equipped(PlayerItemManager.PlayerItemType type)
	{
		return Singleton<PlayerManager>.instance.GetPlayerItem(type);
	}

	static string Stage()
	{
		return Singleton<BackgroundManager>.instance.currentBackground.backgroundName;
	}

	static double Stat(StatisticsManager.StatisticType type)
	{
		return Singleton<StatisticsManager>.instance.GetValue(type);
	}

	static string Text(PYUIObjectExtended ui, string label)
	{
		return ui.GetLabel(label).label.text;
	}

	static bool Playing(string track)
	{
		foreach (AudioSource source in Singleton<PYAudioController>.instance.GetComponentsInChildren<AudioSource>())
		{
			if (source.isPlaying && source.clip.name == track)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>Whether the guitar's effect of that name (e.g. "Guitar1_Play(Clone)") emits.</summary>
	static bool Emitting(Player player, string effect)
	{
		return player.particleEffectGuitarRoot.transform.Find(effect).GetComponent<ParticleSystem>().enableEmission;
	}

	/// <summary>The debug panel's button of that name, pressed as the player would.</summary>
	void DebugPanel(string button)
	{
		Run("click ToggleTestUI", "click " + button, "click ToggleTestUI", "wait 3");
	}

	/// <summary>Drags the selection screen's carousel until the item sits at its centre.</summary>
	void CentreOn(string tab, string itemName)
	{
		PYScrollView view = Get<UI_upgrade_selection>().transform.Find(tab + "/obj").GetComponent<PYScrollView>();
		foreach (GameObject item in view.items)
		{
			if (item.GetComponent<UI_upgrade_selection_item>().item.itemName == itemName)
			{
				DragToCentre(tab + "/obj", item.transform);
			}
		}
	}

	/// <summary>The count the badge under a button shows, empty while the badge is hidden.</summary>
	static string Badge(Component screen, string button)
	{
		Transform badge = screen.transform.Find(button + "/badge");
		return badge.gameObject.activeInHierarchy ? badge.GetComponentInChildren<UILabel>().text : "";
	}

	// a lesson reaches the level of an item; its pop-up equips it and closes the menus
	[Fact]
	public void ALevelUnlocksAnItemThatItsPopUpEquips()
	{
		Play();
		DebugPanel("btn_plus1KT_Cash");
		Run("click tab_upgrade", "wait 1", "click UpgradeLesson", "wait 1", "click UpgradeLesson", "wait 1");

		Assert.True(Shown<UI_upgrade_unlock>());
		Assert.Equal("Club", Text(Get<UI_upgrade_unlock>(), "txt_upgrade_title"));
		Run("click btn_equip", "wait 1");
		Assert.Equal("BACKGROUND_2", Equipped(PlayerItemManager.PlayerItemType.Background).itemName);
		Assert.Equal("BACKGROUND_2", Stage());
		Assert.False(Shown<UI_upgrade>());
		Run("wait 2");
		Assert.True(Playing("music_theme_2_lead_idle"));
	}

	// the selection screen equips the centred item only when it is unlocked
	[Fact]
	public void TheSelectionEquipsOnlyAnUnlockedItem()
	{
		Play();
		DebugPanel("btn_plus1KT_Cash");
		Run("click tab_upgrade", "wait 1", "click UpgradeLesson", "wait 1", "click UpgradeLesson", "wait 1", "click btn_ok", "wait 1");
		// the new item is counted on the pull-up's tab, the page's button and its type's tab
		Assert.Equal("1", Badge(Object.FindObjectOfType<UI_pull_up>(), "tab_upgrade"));
		Assert.Equal("1", Badge(Get<UI_upgrade>(), "btn_background"));
		Run("click btn_background", "wait 1");
		Assert.Equal("1", Badge(Get<UI_upgrade_selection>(), "BACKGROUND/background"));

		CentreOn("BACKGROUND/background", "BACKGROUND_3");
		Run("click btn_select", "wait 1");
		Assert.Equal("BACKGROUND_1", Stage());

		CentreOn("BACKGROUND/background", "BACKGROUND_2");
		Run("click btn_select", "wait 1");
		Assert.Equal("BACKGROUND_2", Stage());
		Assert.True(Shown<UI_upgrade_selection>());

		// back to the first stage and at once to the second: its music plays on with the tapping
		CentreOn("BACKGROUND/background", "BACKGROUND_1");
		Run("click btn_select");
		CentreOn("BACKGROUND/background", "BACKGROUND_2");
		Run("click btn_select", "wait 2", "click btn_pull_down", "wait 1", "tap 30");
		Assert.True(Playing("music_theme_2_lead_hi"));
	}

	// now and then a band member, and someone in the audience, says a line in a bubble
	[Fact]
	public void TheBandAndTheAudienceSpeakInTurn()
	{
		Play();
		Run("wait 19");
		SpeechBubble bubble = Object.FindObjectOfType<SpeechBubble>();
		Assert.IsAssignableFrom<BandMember>(bubble.transform.parent.GetComponent<Character>());
		Assert.NotEqual("", bubble.label.text);

		Run("wait 10");
		bubble = Object.FindObjectOfType<SpeechBubble>();
		Assert.IsType<Audience>(bubble.transform.parent.GetComponent<Character>());
		Assert.NotEqual("", bubble.label.text);
	}

	// a hired drummer joins the stage in his outfit and plays along with the tapping
	[Fact]
	public void AHiredDrummerPlaysWithTheTapping()
	{
		Play();
		GameController game = Singleton<GameController>.instance;
		Assert.Null(game.GetBandMember(PlayerItemManager.PlayerItemType.Drummer));

		DebugPanel("btn_plus10_level");
		Run("click btn_ok", "wait 1", "click tab_upgrade", "wait 1", "click btn_band", "wait 1", "click drummer", "wait 1");
		CentreOn("BAND/drummer", "DRUMMER_2");
		Run("click btn_select", "click btn_pull_down", "wait 1");

		BandMember drummer = game.GetBandMember(PlayerItemManager.PlayerItemType.Drummer);
		Assert.NotNull(drummer);
		Assert.Equal(1, drummer.skinIndex);
		Run("tap 30");
		Assert.Equal(BandMember.CharacterState.Boost, drummer.state);
		Assert.True(Playing("music_theme_1_drums_hi"));
		Run("wait 10");
		Assert.Equal(BandMember.CharacterState.Idle, drummer.state);

		// a slow tap: the guitarist plays, with his guitar's play effect and not its idle one
		Run("tap 1", "wait 0.3");
		Assert.Equal(BandMember.CharacterState.Play, game.player.state);
		Assert.True(Emitting(game.player, "Guitar1_Play(Clone)"));
		Assert.False(Emitting(game.player, "Guitar1_Idle(Clone)"));
	}

	// tips unlock a collectable; the overlay collects its reward once
	[Fact]
	public void TipsUnlockACollectableWhoseRewardTheOverlayCollects()
	{
		Play();
		Collectable pick = Singleton<CollectableManager>.instance.GetItem("COL_PICK");
		for (int i = 0; i < 10 && !pick.isUnlocked; i++)
		{
			DebugPanel("btn_plusTip");
			Run("wait 5");
		}
		Assert.True(pick.isUnlocked);

		Run("click btn_menu", "wait 1", "click Collections", "wait 1");
		CollectableOverlay overlay = Get<CollectableOverlay>();
		Assert.True(Shown<CollectableOverlay>());
		DragToCentre("scrollView", overlay.selectors.Find(selector => selector.item.itemName == "COL_SETLIST").transform);
		Assert.Equal("First Setlist", overlay.labelTitle.text);
		DragToCentre("scrollView", overlay.selectors.Find(selector => selector.item == pick).transform);
		Run("wait 1");
		Assert.Equal("Golden Pick", overlay.labelTitle.text);
		float before = Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_TIP_VALUE_PASSIVE);
		Run("click OnCollect", "wait 1");
		Assert.Equal(before + 0.1f, Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_TIP_VALUE_PASSIVE), 4);
		Assert.False(overlay.buttonCollect.gameObject.activeSelf);

		// an item without a requirement (a table in the save folder wins) is shown too
		System.IO.File.WriteAllText(System.IO.Path.Combine(saveFolder, "Collectables.csv"), System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/Files/Collectables.csv"))
			.Replace("REQ_TAPS,30,COL_REQ_TAPS", ",,"));
		Relaunch();
		Run("wait 1", "click btn_menu", "wait 1", "click Collections", "wait 1");
		overlay = Get<CollectableOverlay>();
		DragToCentre("scrollView", overlay.selectors.Find(selector => selector.item.itemName == "COL_SETLIST").transform);
		Run("wait 1");
		Assert.Equal("First Setlist", overlay.labelTitle.text);
		Assert.Equal("", overlay.labelReq.text);
	}

	// the goal's reward can be collected once it is met; the next goal follows
	[Fact]
	public void AMetCareerGoalPaysItsRewardAndTheNextOneStarts()
	{
		Play();
		Run("click btn_star_power", "wait 1");
		Assert.False(Get<StarPowerOverlay>().buttonCollect.gameObject.activeSelf);
		Assert.Equal("Current goal", Get<StarPowerOverlay>().labelTaskTitle.text);
		Run("click Back", "wait 1", "tap 10", "wait 1", "click btn_star_power", "wait 1");
		Assert.Equal("Completed!", Get<StarPowerOverlay>().labelTaskTitle.text);

		double gems = Gems;
		Run("click Complete", "wait 3");
		Assert.Equal(gems + 2, Gems);
		Assert.Equal("Collect 2 tips", Text(Singleton<GameController>.instance.lowerBar, "txt_label"));
		Assert.False(Get<StarPowerOverlay>().buttonCollect.gameObject.activeSelf);
	}

	static float Passive(BonusManager.BonusType type)
	{
		return Singleton<BonusManager>.instance.GetPassiveValue(type);
	}

	// the encore starts the run over for encore points and boosts; gems stay; the boosts add up
	[Fact]
	public void TheEncoreStartsOverForEncorePointsAndBoostsKeepingGems()
	{
		Play();
		DebugPanel("btn_plus10_level");
		Run("click btn_ok", "wait 1");
		double gems = Gems;
		double points = Singleton<ResetManager>.instance.encorePoints;
		Assert.True(points > 0);

		Run("click tab_retire", "wait 1", "click btn_retire", "wait 1", "click OnReset", "wait 1");
		Assert.Equal(1, Singleton<LessonManager>.instance.lessonLevel);
		Assert.Equal(Value(GameValueManager.GameValueType.INIT_CASH), Cash);
		Assert.Equal(points, Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.RESET));
		Assert.Equal(gems, Gems);
		Assert.False(Singleton<PlayerItemManager>.instance.GetItem("BACKGROUND_2").isUnlocked);
		Assert.Equal(1.1, Singleton<TapController>.instance.passiveTapValueMultiplier);

		DebugPanel("btn_Encore");
		Relaunch();
		Assert.Equal(0.2f, Passive(BonusManager.BonusType.BONUS_TAP_PASSIVE), 4);
		Assert.Equal(0.2f, Passive(BonusManager.BonusType.BONUS_MERCH_SALE_PRICE_PASSIVE), 4);
		Assert.Equal(0.2f, Passive(BonusManager.BonusType.BONUS_MERCH_SALE_RATE_PASSIVE), 4);
	}

	// below the encore level the retire button only explains the encore
	[Fact]
	public void RetiringBelowTheEncoreLevelOnlyExplains()
	{
		Play();
		Run("click tab_retire", "wait 1", "click btn_retire", "wait 1");
		Assert.True(Shown<ResetIntroPopUp>());
		Assert.False(Shown<ResetPopUp>());
	}

	// statistics count this run and all time; the encore clears this run's
	[Fact]
	public void StatisticsKeepTheirAllTimeCountsThroughAnEncore()
	{
		Play();
		Run("tap 10", "wait 1");
		Relaunch();
		Assert.Equal(10, Stat(StatisticsManager.StatisticType.TAPS));
		DebugPanel("btn_Encore");
		Assert.Equal(0, Stat(StatisticsManager.StatisticType.TAPS));
		Assert.Equal(10, Stat(StatisticsManager.StatisticType.TAPS_ALLTIME));
		Assert.Equal(1, Stat(StatisticsManager.StatisticType.RESETS_ALLTIME));
	}

	// quitting and starting again keeps cash, level, items and equipment
	[Fact]
	public void ARelaunchKeepsCashLevelItemsAndEquipment()
	{
		Play();
		DebugPanel("btn_plus1KT_Cash");
		Run("click tab_upgrade", "wait 1", "click UpgradeLesson", "wait 1", "click UpgradeLesson", "wait 1", "click btn_equip", "wait 3");
		double cash = Cash;

		Relaunch();
		Assert.Equal(cash, Cash);
		Assert.Equal(3, Singleton<LessonManager>.instance.lessonLevel);
		Assert.True(Singleton<PlayerItemManager>.instance.GetItem("BACKGROUND_2").isUnlocked);
		Assert.Equal("BACKGROUND_2", Stage());
	}

	// going to the background saves; what comes after is lost if the app is then killed
	[Fact]
	public void PausingSavesWhatAKillWouldLose()
	{
		Play();
		Run("tap 10", "wait 3");
		double cash = Cash;
		Run("pause", "resume", "tap 10", "wait 3");
		Assert.True(Cash > cash);

		Launch();
		Assert.Equal(cash, Cash);
	}

	// a fresh profile opens with the comic; Skip starts the tutorial; the next launch has none
	[Fact]
	public void TheIntroComicShowsOnlyOnTheFirstLaunch()
	{
		Launch();
		Assert.True(Shown<IntroComic>());
		Assert.Null(Object.FindObjectOfType<TutorialForcedHandTap>());
		Run("click Skip", "wait 1");
		Assert.False(Shown<IntroComic>());
		Assert.NotNull(Object.FindObjectOfType<TutorialForcedHandTap>());

		Relaunch();
		Assert.False(Shown<IntroComic>());
	}

	// the README's first run: the tutorial locks the other buttons and rewards its end
	[Fact]
	public void TheForcedTutorialLeadsThroughTheFirstLesson()
	{
		Launch();
		Run("click Skip", "wait 1", "click btn_star_power", "wait 1");
		Assert.False(Shown<StarPowerOverlay>());

		double gems = Gems;
		Run("tap 20", "wait 1", "click tab_upgrade", "wait 1", "click UpgradeLesson", "wait 1", "click btn_pull_down", "wait 5");
		Assert.Equal(2, Singleton<LessonManager>.instance.lessonLevel);
		Assert.True(Singleton<TutorialForcedManager>.instance.isCompleteForGroup(0));
		Assert.Equal(gems + 5, Gems);
	}

	// a player who leaves mid-tutorial is pointed at the same step on return
	[Fact]
	public void ARelaunchMidTutorialPointsAtTheStepAgain()
	{
		Launch();
		Run("click Skip", "wait 1", "tap 20", "wait 3");
		Relaunch();
		Run("wait 1");
		Assert.NotNull(Object.FindObjectOfType<TutorialForcedHandSelect>());
		Run("click tab_upgrade", "wait 1", "click UpgradeLesson", "wait 1");
		Assert.Equal(2, Singleton<LessonManager>.instance.lessonLevel);
	}
}
