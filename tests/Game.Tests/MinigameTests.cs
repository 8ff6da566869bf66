using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The tap-speed minigame with its rank and reward, the VIP lounge, the shop, the Christmas season,
/// the compensation gift and data retrieval, and the debug test UI.
/// </summary>
public class MinigameTests : GameTest
{
	static double Passes { get { return Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.VIPPASS); } }

	/// <summary>Whether an active object of that name is on the screen.</summary>
	static bool IsShown(string name)
	{
		foreach (GameObject root in Engine.RootObjects())
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.name == name && t.gameObject.activeInHierarchy) return true;
		return false;
	}

	/// <summary>
	/// Plays the minigame the event button offers, from the entry pop-up to the result: taps whenever
	/// the bar is below the middle of its green zone, as a player watching it would, or never taps.
	/// </summary>
	void PlayMinigame(bool tapping)
	{
		Run("click B_MG", "wait 1", "click Play", "wait 2", "click Ready", "wait 3.1");
		MGTapSpeedBarGraph bar = ((MGTapSpeed)Singleton<MGController>.instance.minigame).graphs[0];
		for (int i = 0; i < 1500 && !Shown<MinigameResultBarPopUp>(); i++)
		{
			if (tapping && bar.current < (bar.zones[0] + Mathf.Min(bar.zones[1], 1)) / 2) Run("tap 1");
			else Run("wait 0.034");
		}
		// the score climbs the prize bar, the transition, then the passes fly in one by one
		Run("wait 9");
		Assert.True(Shown<MinigameResultPopUp>());
	}

	static float ResultScore
	{
		get { return float.Parse(Get<MinigameResultPopUp>().labelScore.text.Replace("pt", "")); }
	}

	void RaiseLevelTo(int level)
	{
		Run("click ToggleTestUI");
		for (int i = 0; i < 10 && Singleton<LessonManager>.instance.lessonLevel < level; i++)
		{
			// each level may unlock an item, whose pop-up is closed
			Run("click btn_plus1_level", "wait 1", "click btn_ok", "wait 1");
		}
		Run("click ToggleTestUI");
	}

	/// <summary>A fresh start through the first tutorial (tap, take a lesson, close the menu) to the tips tutorial.</summary>
	void FinishTheFirstTutorial()
	{
		Launch();
		Run("click Skip", "wait 1", "tap 20", "wait 1", "click tab_upgrade", "wait 1", "click UpgradeLesson", "wait 1", "click btn_pull_down", "wait 5");
	}

	// The tap-speed minigame

	[Fact]
	public void TheMinigamePaysTheRewardOfTheRankItsScoreReaches()
	{
		Play();
		Assert.True(IsShown("B_MG"));
		PlayMinigame(true);

		// MiniGameRewards: above 10 %, 40 % and 70 % of the high score, 1, 2 and 3 VIP passes
		float fraction = ResultScore / Singleton<MGController>.instance.minigameData.highscore;
		int passes = fraction > 0.7f ? 3 : fraction > 0.4f ? 2 : fraction > 0.1f ? 1 : 0;
		Assert.True(passes > 0);
		Assert.Equal(passes, Passes);
		Assert.Contains(passes + " VIP pass", Get<MinigameResultPopUp>().labelDescription.text);

		// a reward led by gems instead of passes (a table in the save folder) pays them once
		File.WriteAllText(Path.Combine(saveFolder, "MiniGameRewards.csv"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Files/MiniGameRewards.csv"))
			.Replace(",BONUS_VIP_PASS,", ",BONUS_PREMIUM,"));
		Run("click VIPLoungeTutorial", "wait 1", "click Okay", "wait 2", "click Back", "wait 1");
		Relaunch();
		WaitForServerTime();
		for (int i = 0; i < 70 && !IsShown("B_MG"); i++) Run("wait 1");
		double gems = Gems;
		PlayMinigame(true);
		fraction = ResultScore / Singleton<MGController>.instance.minigameData.highscore;
		int reward = fraction > 0.7f ? 3 : fraction > 0.4f ? 2 : fraction > 0.1f ? 1 : 0;
		Assert.True(reward > 0);
		Run("click Okay", "wait 3");
		Assert.Equal(gems + reward, Gems);
	}

	[Fact]
	public void TheNextMinigameComesAMinuteLaterAndAnUntappedOnePaysNothing()
	{
		Play();
		// the first time claimed from the server, before the clock matters
		WaitForServerTime();
		PlayMinigame(true);
		Run("click VIPLoungeTutorial", "wait 1", "click Okay", "wait 2", "click Back", "wait 1");
		double passes = Passes;

		// MiniGameTimer: the second one a minute after the first ended
		Run("wait 50");
		Assert.False(IsShown("B_MG"));
		Run("wait 12");
		Assert.True(IsShown("B_MG"));

		PlayMinigame(false);
		Assert.Equal(0, ResultScore);
		Assert.Equal(passes, Passes);
		Assert.Equal(string.Empty, Get<MinigameResultPopUp>().labelDescription.text);
	}

	[Fact]
	public void TheMinigameWaitsForTheTipsTutorial()
	{
		FinishTheFirstTutorial();
		Assert.False(IsShown("B_MG"));

		// a tip lands and is collected
		Run("wait 30");
		Assert.True(IsShown("B_MG"));
	}

	[Fact]
	public void TheCountdownOutlastsARelaunchAndAnExpiredOfferReturnsAfterOne()
	{
		Play();
		WaitForServerTime();
		PlayMinigame(false);
		Run("click VIPLoungeTutorial", "wait 1", "click Okay", "wait 2", "click Back");

		// about 52 s of the minute are left
		Relaunch();
		WaitForServerTime();
		Run("wait 40");
		Assert.False(IsShown("B_MG"));
		Run("wait 15");
		Assert.True(IsShown("B_MG"));

		// GameValues: the offer expires after MINIGAME_EXPIRE, 60 s
		Run("wait 62");
		Assert.False(IsShown("B_MG"));
		Relaunch();
		Run("wait 1");
		Assert.True(IsShown("B_MG"));
	}

	// The VIP lounge

	[Fact]
	public void VipPassesAreExchangedInTheLoungeForAnItem()
	{
		Play();
		RaiseLevelTo(3);
		PlayMinigame(false);

		// the first result leads to the lounge's tutorial, which gives 2 passes; 3 buy an item
		Run("click VIPLoungeTutorial", "wait 1", "click Okay", "wait 2");
		Assert.True(Shown<VipLoungeOverlay>());
		Run("click ToggleTestUI", "click btn_plus10_VIP", "click ToggleTestUI", "wait 2");
		Assert.Equal(12, Passes);

		Run("click Exchange", "wait 1");
		Assert.Equal(9, Passes);
		Assert.True(Shown<UI_upgrade_unlock>());
		Assert.True(Singleton<PlayerItemManager>.instance.GetItem("BACKGROUND_3").isUnlocked
			|| Singleton<PlayerItemManager>.instance.GetItem("INSTRUMENT_3").isUnlocked);
	}

	[Fact]
	public void TheLoungeExchangesNothingBelowItsLevelOrWithoutEnoughPasses()
	{
		Play();
		PlayMinigame(false);
		Run("click VIPLoungeTutorial", "wait 1", "click Okay", "wait 2");
		Run("click ToggleTestUI", "click btn_plus10_VIP", "click ToggleTestUI", "wait 2");

		// level 1 of the 3 it needs
		Run("click Exchange", "wait 1");
		Assert.Equal(12, Passes);
		Assert.False(Shown<UI_upgrade_unlock>());

		Run("click Back", "wait 1");
		RaiseLevelTo(3);
		Run("wait 60");
		PlayMinigame(false);
		Run("click VIPLounge", "wait 1");
		for (int i = 0; i < 4; i++)
		{
			Run("click Exchange", "wait 1", "click btn_ok", "wait 1");
		}
		Assert.Equal(0, Passes);

		Run("click Exchange", "wait 1");
		Assert.Equal(0, Passes);
		Assert.False(Shown<UI_upgrade_unlock>());
	}

	[Fact]
	public void AnItemAlreadyOwnedIsExchangedForAnotherReward()
	{
		Play();
		RaiseLevelTo(3);
		Run("click ToggleTestUI", "click btn_Unlock_Items", "wait 1");
		for (int i = 0; i < 20 && Shown<UI_upgrade_unlock>(); i++) Run("click btn_ok", "wait 1");
		Run("click ToggleTestUI");
		PlayMinigame(false);
		Run("click VIPLoungeTutorial", "wait 1", "click Okay", "wait 2");
		Run("click ToggleTestUI", "click btn_plus10_VIP", "click ToggleTestUI", "wait 2");
		double gems = Gems;
		double cash = Cash;

		// VIPLoungeDuplicateRewards: 5 gems, or 100 taps of cash; the lounge tells which was drawn
		Run("click Exchange", "wait 2");
		Assert.Equal(9, Passes);
		Assert.False(Shown<UI_upgrade_unlock>());
		bool drewGems = Get<VipLoungeOverlay>().labelDescription.text == "5 gems";
		Assert.Equal(drewGems ? gems + 5 : gems, Gems);
		Assert.Equal(drewGems ? cash : cash + 100 * Singleton<TapController>.instance.baseTapValue, Cash);
	}

	// The shop

	[Fact]
	public void GemsBuyAShopItemWhoseBonusShowsInTheRibbonUntilItEnds()
	{
		Play();
		// the first time claimed from the server, before the clock matters
		WaitForServerTime();
		double tapValue = Singleton<TapController>.instance.tapValue;

		// IAP: tap frenzy, 10 gems, taps x2 for 60 s
		Run("click tab_shop", "wait 1");
		Assert.Contains("Tap frenzy", Get<ShopOverlay>().labelTitle.text);
		Run("click Purchase", "wait 1");
		Assert.Equal(0, Gems);
		Assert.True(Shown<ShopPurchasePopUp>());
		Run("click Accept", "wait 1");
		Assert.Equal(2 * tapValue, Singleton<TapController>.instance.tapValue);
		Assert.Contains("labelMultiplier: x2", Run("screen"));

		double cash = Cash;
		Run("tap 10", "wait 3");
		Assert.Equal(cash + 10 * 2 * tapValue, Cash);

		Run("wait 60");
		Assert.Equal(tapValue, Singleton<TapController>.instance.tapValue);
		Assert.DoesNotContain("labelMultiplier: x2", Run("screen"));
	}

	[Fact]
	public void TheShopSellsNothingWhileItsBonusRunsOrWhenShortOfGems()
	{
		Play();
		// the first time claimed from the server, before the clock matters
		WaitForServerTime();
		Run("click ToggleTestUI", "click btn_plus10_Gem", "click ToggleTestUI", "wait 2");
		Run("click tab_shop", "wait 1", "click Purchase", "wait 1", "click Accept", "wait 1");
		Assert.Equal(10, Gems);

		Run("click tab_shop", "wait 1", "click Purchase", "wait 1");
		Assert.Equal(10, Gems);
		Assert.False(Shown<ShopPurchasePopUp>());

		// once the bonus has ended
		Run("wait 60", "click Purchase", "wait 1", "click Accept", "wait 1");
		Assert.Equal(0, Gems);

		Run("wait 60", "click tab_shop", "wait 1", "click Purchase", "wait 1");
		Assert.Equal(0, Gems);
		Assert.False(Shown<ShopPurchasePopUp>());
	}

	[Fact]
	public void TheGemCounterOpensTheGemShopWhosePacksOnlyTheStorePays()
	{
		Play();
		Run("click ShowGemMenu", "wait 1");
		Assert.True(Shown<ShopPopUp>());
		Assert.Equal("gems_small", Get<ShopPopUp>().iap.productID);
		double gems = Gems;

		// the billing stand-in answers unpaid
		Run("click Purchase", "wait 1");
		Assert.Equal(gems, Gems);

		Get<ShopPopUp>().Purchase();
		Soomla.Store.SoomlaStore.CompletePurchaseForTest("gems_small");
		Run("wait 3");
		Assert.Equal(gems + 50, Gems);
	}

	// The Christmas season

	static readonly CurrencyManager.CurrencyType[] xmasCurrencies = {
		CurrencyManager.CurrencyType.XMAS_1, CurrencyManager.CurrencyType.XMAS_2, CurrencyManager.CurrencyType.XMAS_3, CurrencyManager.CurrencyType.XMAS_4
	};

	/// <summary>The season is on while IS_XMAS_EVENT_UNLOCKED is set; a table in the save folder wins.</summary>
	void PlayAtChristmas()
	{
		Directory.CreateDirectory(saveFolder);
		// saved as editors do, with a newline at its end
		File.WriteAllText(Path.Combine(saveFolder, "GameValues.csv"), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Files/GameValues.csv"))
			.Replace("IS_XMAS_EVENT_UNLOCKED,0", "IS_XMAS_EVENT_UNLOCKED,1") + "\n");
		Play();
	}

	/// <summary>Throws tips until some Christmas boxes lie on the stage, then holds them open.</summary>
	void OpenChristmasBoxes()
	{
		Run("click ToggleTestUI");
		for (int i = 0; i < 100 && UnityEngine.Object.FindObjectsOfType<TipBoxHold>().Length < 3; i++)
		{
			Run("click btn_plusTip");
		}
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<TipBoxHold>());
		Run("click ToggleTestUI", "wait 2", "hold 8", "wait 2");
	}

	[Fact]
	public void ChristmasBoxesHeldOpenFillTheChristmasPrizes()
	{
		PlayAtChristmas();
		Assert.Equal("_XMAS", Singleton<SeasonalController>.instance.seasonalSuffix);

		OpenChristmasBoxes();
		double xmas = 0;
		foreach (CurrencyManager.CurrencyType type in xmasCurrencies)
		{
			xmas += Singleton<CurrencyManager>.instance.GetCurrency(type);
		}
		Assert.True(xmas >= 2);

		Run("click buttonOpen", "wait 1");
		Assert.True(Shown<XMASStatusPopUp>());
		foreach (XMASStatusPopUpItem item in Get<XMASStatusPopUp>().items)
		{
			Assert.Equal(Singleton<CurrencyManager>.instance.GetCurrency(item.item.currencyItem.type) + "/10", item.labelProgress.text);
		}
	}

	[Fact]
	public void AChristmasPrizeIsCollectedOnlyWithEnoughOfItsCurrency()
	{
		PlayAtChristmas();
		// Unlocks: each prize costs 10 of its Christmas currency
		for (int i = 0; i < 20 && Array.TrueForAll(xmasCurrencies, t => Singleton<CurrencyManager>.instance.GetCurrency(t) < 10); i++)
		{
			OpenChristmasBoxes();
		}
		Run("click buttonOpen", "wait 1");
		XMASStatusPopUp status = Get<XMASStatusPopUp>();
		XMASStatusPopUpItem ready = status.items.Find(item => item.buttonCollect.gameObject.activeInHierarchy);
		Assert.NotNull(ready);
		foreach (XMASStatusPopUpItem item in status.items)
		{
			Assert.Equal(Singleton<CurrencyManager>.instance.GetCurrency(item.item.currencyItem.type) >= 10, item.buttonCollect.gameObject.activeInHierarchy);
		}
		double before = Singleton<CurrencyManager>.instance.GetCurrency(ready.item.currencyItem.type);

		Run("click buttonCollect", "wait 1");
		Assert.Equal(before - 10, Singleton<CurrencyManager>.instance.GetCurrency(ready.item.currencyItem.type));
		Assert.True(ready.item.isUnlocked);
		Assert.True(Shown<XMASPrizePopUp>());

		// its box no longer comes: asked for by its row of Tips_XMAS (red, green, gold, silver from 5), another tip is thrown
		GameEvent thrown = null;
		Singleton<GameEventController>.instance.OnGameEventSpawned += delegate (GameEvent ge) { thrown = ge; };
		Singleton<GameEventController>.instance.GetGameEvent(GameEventManager.GameEventType.GETip, 5 + Array.IndexOf(xmasCurrencies, ready.item.currencyItem.type));
		Assert.NotNull(thrown);
		Assert.NotEqual(Singleton<CurrencyManager>.instance.GetBonusType(ready.item.currencyItem.type), thrown.bonus.type);
	}

	// The compensation gift and data retrieval

	[Fact]
	public void TheCompensationGiftIsGivenOnce()
	{
		Play();
		double gems = Gems;
		Run("click ToggleTestUI", "click btn_Compensation", "wait 1", "click btn_ok", "wait 2");
		Assert.Equal(gems + 10, Gems);
		Assert.Equal(2, Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.RESET));

		Relaunch();
		Assert.Contains("already received", Run("click ToggleTestUI", "click btn_Compensation", "wait 1", "screen"));
		Run("click btn_ok", "wait 2");
		Assert.Equal(gems + 10, Gems);
	}

	[Fact]
	public void RetrievedDataIsMarkedAndKept()
	{
		Play();
		Run("click ToggleTestUI", "click btn_Retrieve_Data");
		Assert.Equal(1, Value(GameValueManager.GameValueType.IS_DATA_RETRIEVED));

		Relaunch();
		Assert.Equal(1, Value(GameValueManager.GameValueType.IS_DATA_RETRIEVED));
	}

	// The debug test UI

	[Fact]
	public void TheTestUIShowsAButtonPerActionAndHides()
	{
		Play();
		Run("click ToggleTestUI");
		Assert.True(Singleton<GameController>.instance.testUI.gameObject.activeInHierarchy);
		Assert.Contains("label: +10 VIP", Run("screen"));

		Run("click btn_plus10_VIP", "wait 2");
		Assert.Equal(10, Passes);

		Run("click ToggleTestUI");
		Assert.False(Singleton<GameController>.instance.testUI.gameObject.activeInHierarchy);
		Assert.False(IsShown("btn_plus10_VIP"));
	}

	// the debug panel's skip buttons: the second group's completes every step before it and offers the
	// minigame, but only skipping all of them pays the first group's reward
	[Fact]
	public void TheSkipButtonsSkipTheTutorialGroupsAndTheSecondOffersTheMinigame()
	{
		Launch();
		Run("click Skip", "wait 1");
		double gems = Gems;
		Assert.False(IsShown("B_MG"));
		Run("click ToggleTestUI", "click btn_Skip_Tutorial_Minigame", "wait 1");
		Assert.True(Singleton<TutorialForcedManager>.instance.isCompleteForGroup(0));
		Assert.True(Singleton<TutorialForcedManager>.instance.isCompleteForGroup(1));
		Assert.True(Singleton<MGSpawnerManager>.instance.IsMinigameUnlocked);
		Assert.True(IsShown("B_MG"));
		Assert.Equal(gems, Gems);

		Run("wait 3", "click btn_Skip_Tutorial_All", "wait 1");
		Assert.Equal(gems + 5, Gems);
	}
}
