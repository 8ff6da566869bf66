using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Earning and spending cash: taps, rocking mode, autotune, lessons, merchandise and its sales,
/// offline earnings, the bonus ribbon and the rewards flying to their counters.
/// </summary>
public class EconomyTests : GameTest
{
	[Fact]
	public void TapsOnTheStageEarnCash()
	{
		Play();
		double before = Cash;
		double tapValue = Singleton<TapController>.instance.tapValue;
		Run("tap 10", "wait 3");
		Assert.Equal(before + 10 * tapValue, Cash);
	}

	[Fact]
	public void RewardsAreCreditedWhenTheyReachTheirCounter()
	{
		Play();
		double cash = Cash;
		double gems = Gems;
		double tapValue = Singleton<TapController>.instance.tapValue;

		Run("tap 1", "click ToggleTestUI", "click btn_plus10_Gem");
		Assert.Contains("CurrencyAnimation(Clone) | labelCash: +" + tapValue, Run("screen"));
		Assert.Equal(cash, Cash);
		Assert.Equal(gems, Gems);

		Run("wait 2");
		Assert.Equal(cash + tapValue, Cash);
		Assert.Equal(gems + 10, Gems);
	}

	[Fact]
	public void RockingModeRaisesTheTapValueUntilTheBarDrains()
	{
		Play();
		Run("click ToggleTestUI", "click btn_plus10_level", "wait 1", "click ToggleTestUI");
		BoostBar bar = Singleton<GameController>.instance.statusBar.boostBar;
		double tapValue = Singleton<TapController>.instance.tapValue;
		// x1.1, and more with the rocking passives the levels unlocked
		double rocking = Math.Round(1.1 + Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_TAP_ROCKING_PASSIVE), 2);

		Run("tap 130");
		Assert.True(bar.isBoost);
		Assert.Equal(Math.Floor(tapValue * rocking), Singleton<TapController>.instance.tapValue);
		Assert.Contains("labelMultiplier: x" + rocking, Run("wait 1", "screen"));

		Run("wait 4");
		Assert.False(bar.isBoost);
		Assert.Equal(tapValue, Singleton<TapController>.instance.tapValue);
		Assert.DoesNotContain("labelMultiplier: x" + rocking, Run("wait 1", "screen"));
		// the ribbon keeps no icon of an ended bonus
		Assert.Empty(Singleton<GameController>.instance.statusBar.GetComponentInChildren<BonusTimerRibbon>().grid.GetComponentsInChildren<BonusTimerIcon>(true));
	}

	[Fact]
	public void HoldingTheStagePlaysOnOnceAutotuneIsBought()
	{
		Play();
		Run("click ToggleTestUI", "click btn_plus10_Gem", "click btn_plus10_Gem", "click ToggleTestUI", "wait 2");
		double tapValue = Singleton<TapController>.instance.tapValue;

		// without autotune a hold is one tap, when the finger lifts
		double before = Cash;
		Run("hold 3", "wait 2");
		Assert.Equal(before + tapValue, Cash);

		BuyInShop("IAP_AUTOTUNE");
		before = Cash;
		Run("hold 3", "wait 2");
		Assert.True(Cash >= before + 5 * tapValue);

		// the unlock is kept
		Relaunch();
		before = Cash;
		Run("hold 3", "wait 2");
		Assert.True(Cash >= before + 5 * tapValue);
	}

	[Fact]
	public void ALessonIsTakenOnlyWithTheCashForIt()
	{
		Play();
		LessonManager lessons = Singleton<LessonManager>.instance;
		double cost = lessons.lessonCost;

		Run("tap " + (cost - 1), "wait 2", "click tab_upgrade", "wait 1", "click UpgradeLesson");
		Assert.Equal(1, lessons.lessonLevel);
		Assert.Equal(cost - 1, Cash);
		Assert.False(Get<UI_upgrade>().GetButton("UpgradeLesson").GetComponent<UIButton>().isEnabled);

		Run("wait 1", "click Accept", "click tab_upgrade", "tap 1", "wait 2", "click tab_upgrade", "wait 1", "click UpgradeLesson");
		Assert.Equal(2, lessons.lessonLevel);
		Assert.Equal(0, Cash);
		// the status bar's count comes down to the balance
		Assert.Contains("labelCash: 0 |", Run("wait 1", "screen"));
		Assert.Equal(2, Singleton<TapController>.instance.tapValue);
		Assert.Equal("2", Get<UI_upgrade>().GetComponentInChildren<LevelPanelUI>().LabelLevel.text);

		Relaunch();
		Assert.Equal(2, Singleton<LessonManager>.instance.lessonLevel);
	}

	[Fact]
	public void ASpendShortOfCashOrGemsShowsItsPopUp()
	{
		Play();
		double cost = Singleton<MerchandiseManager>.instance.merchandiseList[1].purchaseCost;
		Run("click tab_merchandise", "wait 1", "click Posters/buttonPurchase", "wait 1");
		Assert.True(Shown<NoCashPopUp>());
		Assert.Equal(Macro.PriceString(cost, 1), Get<NoCashPopUp>().labelAmount.text);
		Run("click Accept", "wait 1");
		Assert.False(Shown<NoCashPopUp>());

		// 5 gems of the tap frenzy's 10; the pop-up leads to the gem shop
		Singleton<CurrencyManager>.instance.SpendCurrency(CurrencyManager.CurrencyType.PREMIUM, 5);
		Run("click tab_shop", "wait 1", "click Purchase", "wait 1");
		Assert.Equal("10", Get<NoGemPopUp>().labelAmount.text);
		Run("click GoToStore", "wait 1");
		Assert.False(Shown<NoGemPopUp>());
		Assert.True(Shown<ShopPopUp>());
		Assert.Equal(5, Gems);
	}

	[Fact]
	public void MerchandiseIsBoughtOnceAndRestockedForFree()
	{
		Play();
		Merchandise stickers = Singleton<MerchandiseManager>.instance.merchandiseList[0];
		Run("tap " + (stickers.purchaseCost - 1), "wait 2", "click tab_merchandise", "wait 1", "click buttonPurchase");
		Assert.False(stickers.isPurchased);
		Assert.Equal(stickers.purchaseCost - 1, Cash);

		Run("wait 1", "click Accept", "click tab_merchandise", "tap 1", "wait 2", "click tab_merchandise", "wait 1", "click buttonPurchase");
		Assert.True(stickers.isPurchased);
		Assert.Equal(0, Cash);

		// sold out: the news, and the merch button that opens the list to restock
		Run("click tab_merchandise", "wait " + (stickers.stockMax + 3));
		Assert.Equal(0, stickers.stock);
		Assert.Contains("labelUrgent: Out of stock: Stickers", Run("screen"));
		Run("click B_MERCH", "wait 1");
		Assert.True(Shown<UI_merchandise>());
		double cash = Cash;
		Run("click buttonRestock");
		Assert.Equal(stickers.stockMax, stickers.stock);
		Assert.Equal(cash, Cash);
	}

	[Fact]
	public void MerchandiseSalesEarnCashEverySecond()
	{
		Play();
		Run("click ToggleTestUI", "click btn_plus1KT_Cash", "click ToggleTestUI", "wait 2");
		Run("click tab_merchandise", "wait 1", "click buttonPurchase", "click tab_merchandise");
		// also after a relaunch, when no merchandise event has come; what sells offline at the server's
		// answer goes to the offline earnings, so that comes first
		Relaunch();
		WaitForServerTime();
		Merchandise stickers = Singleton<MerchandiseManager>.instance.merchandiseList[0];
		double cash = Cash;
		int stock = stickers.stock;

		Assert.Contains("labelCPS: 1/sec", Run("wait 5", "screen"));
		Assert.InRange(stock - stickers.stock, 5, 6);

		// every unit sold is paid (tips the fans throw come on top)
		Run("wait " + stock);
		Assert.Equal(0, stickers.stock);
		Assert.Equal(stickers.stockMax * stickers.salePrice, stickers.cashGenerated);
		Assert.True(Cash >= cash + stickers.cashGenerated);
		Assert.Contains("labelCPS: 0/sec", Run("screen"));
	}

	[Fact]
	public void MerchandiseUpgradesStopAtEachPaywallUntilItIsPaid()
	{
		Play();
		Run("click ToggleTestUI", "click btn_plus1KT_Cash", "click ToggleTestUI", "wait 2");
		// the gems go on a tap frenzy
		BuyInShop("IAP_TAP_FRENZY");
		Assert.Equal(0, Gems);
		Merchandise stickers = Singleton<MerchandiseManager>.instance.merchandiseList[0];
		Run("click tab_merchandise", "wait 1", "click buttonPurchase", "click upgradeObj", "wait 3");
		Assert.True(Shown<MerchandiseDetailOverlay>());
		Assert.Equal((float)stickers.stock / stickers.stockMax, Get<MerchandiseDetailOverlay>().progressBar.value, 1);
		// its restock waits for the stock to run out
		Run("click Restock");
		Assert.True(stickers.stock < stickers.stockMax);

		// sold out, so that no sale adds to the cash; four levels for cash, each dearer than the last
		Run("wait " + stickers.stockMax);
		Assert.Equal(0, stickers.stock);
		double cost = stickers.GetUpgradeCostForLevels(4);
		Assert.True(cost > 4 * stickers.upgradeCost);
		double cash = Cash;
		Run("click Upgrade", "click Upgrade", "click Upgrade", "click Upgrade");
		Assert.Equal(4, stickers.upgradeLevel);
		Assert.Equal(cash - cost, Cash);

		// the fifth level waits behind a paywall; paid, it comes with twice the sale price
		Assert.NotNull(stickers.currentPaywall);
		Assert.Contains("labelPaywallCost: 300", Run("screen"));
		cash = Cash;
		Run("click Upgrade");
		Assert.Equal(5, stickers.upgradeLevel);
		Assert.Null(stickers.currentPaywall);
		Assert.Equal(cash - 300, Cash);
		Assert.Equal(2 * Math.Ceiling(stickers.basePrice * 6), stickers.salePrice);

		// the tenth level waits behind a paywall paid in gems, which stops it while they are short
		Run("click Upgrade", "click Upgrade", "click Upgrade", "click Upgrade", "click Upgrade", "wait 1", "click Accept");
		Assert.Equal(9, stickers.upgradeLevel);
		Assert.Contains("labelPaywallCost: 5", Run("screen"));
		Run("click ToggleTestUI", "click btn_plus10_Gem", "click ToggleTestUI", "wait 2");
		cash = Cash;
		Run("click Upgrade");
		Assert.Equal(10, stickers.upgradeLevel);
		Assert.Equal(5, Gems);
		Assert.Equal(cash, Cash);

		// advertising raises its own level, for cash
		cash = Cash;
		Run("click Advertise");
		Assert.Equal(cash - 25, Cash);
		Assert.Contains("labelAdLevel: Lvl 2", Run("screen"));

		// the second row's detail upgrades its own item
		Merchandise posters = Singleton<MerchandiseManager>.instance.merchandiseList[1];
		Run("click MerchandiseDetailOverlay/Back", "wait 1", "click Posters/buttonPurchase", "click Posters/upgradeObj", "wait 1", "click Upgrade");
		Assert.Equal(1, posters.upgradeLevel);
		Assert.Equal(10, stickers.upgradeLevel);
	}

	[Fact]
	public void MerchandiseSellsWhileThePlayerIsAway()
	{
		Play();
		WaitForServerTime();
		Run("click ToggleTestUI", "click btn_plus1KT_Cash", "click ToggleTestUI", "wait 2");
		Run("click tab_merchandise", "wait 1", "click buttonPurchase", "click tab_merchandise");

		// back at once: nothing sold while away
		Relaunch();
		WaitForServerTime();
		Run("wait 1");
		Merchandise stickers = Singleton<MerchandiseManager>.instance.merchandiseList[0];
		Assert.True(stickers.stock > 0);
		Assert.Equal(0, Singleton<MerchandiseManager>.instance.offlineEarnings);
		Assert.False(OfflineButton.activeSelf);

		// back after a minute in the background, where nothing sold: the stock sold offline, the
		// piggy bank holds the takings
		int stock = stickers.stock;
		Run("pause", "wait 65");
		Assert.Equal(stock, stickers.stock);
		Run("resume");
		WaitForServerTime();
		Run("wait 2");
		Assert.Equal(0, stickers.stock);
		double earnings = Singleton<MerchandiseManager>.instance.offlineEarnings;
		Assert.True(earnings > 0);
		double cash = Cash;

		// the first time it explains itself
		Run("click B_OFFLINE", "wait 1");
		Assert.True(Shown<PiggyBankPopUp>());
		Assert.Equal(cash, Cash);
		Assert.Contains("labelUrgent: While you were away, you earned " + earnings, Run("click Accept", "wait 1", "screen"));
		Assert.Equal(cash + earnings, Cash);
		Assert.False(Shown<PiggyBankPopUp>());
	}

	[Fact]
	public void AFirstRunHasSpentNoTimeAway()
	{
		float away = 0;
		Launch();
		Singleton<TimeController>.instance.OnClaimOfflineTime += delegate (float dt) { away += dt; };
		WaitForServerTime();
		Run("wait 1");
		Assert.Equal(0, away);
	}

	[Fact]
	public void ThePiggyBankPaysOnlyWithTheServersTime()
	{
		Play();
		WaitForServerTime();
		Run("click ToggleTestUI", "click btn_plus1KT_Cash", "click ToggleTestUI", "wait 2");
		Run("click tab_merchandise", "wait 1", "click buttonPurchase", "click tab_merchandise");
		Run("quit");
		AwayFor(TimeSpan.FromHours(2));
		Launch();
		WaitForServerTime();
		Run("wait 2");
		double earnings = Singleton<MerchandiseManager>.instance.offlineEarnings;
		double cash = Cash;

		// the time is unknown again once the game goes away, until the server answers (frames run
		// while it is away only for this check: a wait there runs none)
		Run("pause", "click B_OFFLINE");
		Engine.Run(1);
		Run("click Accept");
		Engine.Run(1);
		Assert.True(Shown<PiggyBankNoConnectionPopUp>());
		Assert.False(Shown<PiggyBankPopUp>());
		Assert.Equal(cash, Cash);

		// the piggy bank keeps its cash, also over a restart
		Run("click Accept", "resume");
		Relaunch();
		WaitForServerTime();
		Run("wait 1");
		Assert.Equal(earnings, Singleton<MerchandiseManager>.instance.offlineEarnings);
		cash = Cash;
		Run("click B_OFFLINE", "wait 1");
		Assert.False(Shown<PiggyBankPopUp>());
		Assert.Equal(cash + earnings, Cash);
	}

	static GameObject OfflineButton { get { return Singleton<GameController>.instance.gameUI.GetButton(GameUI.ButtonType.B_OFFLINE).gameObject; } }

	/// <summary>Opens the shop, drags the item to the centre, buys it and accepts.</summary>
	void BuyInShop(string itemName)
	{
		Run("click tab_shop", "wait 1");
		ShopOverlay shop = Get<ShopOverlay>();
		foreach (GameObject container in shop.scrollView.items)
		{
			if (container.GetComponentInChildren<ShopSelector>().item.itemName == itemName)
			{
				DragToCentre("scrollView", container.transform);
			}
		}
		Run("wait 1", "click Purchase", "wait 1", "click Accept", "wait 1");
	}

	/// <summary>The time save as the game writes it when it goes away, dated that long ago.</summary>
	static void AwayFor(TimeSpan span)
	{
		SimpleJSON.JSONClass json = new SimpleJSON.JSONClass();
		json[Constants.JSON_KEY_OFFLINE_DID_START] = Boolean.TrueString;
		json[Constants.JSON_KEY_OFFLINE_DURATION] = "0";
		json[Constants.JSON_KEY_TIME_LAST_DAY] = DateTime.UtcNow.ToString();
		json[Constants.JSON_KEY_OFFLINE_START_TIME] = (DateTime.UtcNow - span).ToString();
		PlayerPrefs.SetString(Constants.JSON_KEY_TIME, StringCipher.Encrypt(json.ToString(), "YOUR_ENCRYPTION_KEY"));
	}
}
