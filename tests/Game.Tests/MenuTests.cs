/*
 * Steps through the main menu's entries, the back key's quit pop-up, background notifications and
 * the SDK sample scenes. Tests assert on the shown screens, on Run("screen") dumps, and on the
 * state the platform services report. Printed captures console output while an action runs, so
 * analytics calls can be matched as text. Opens checks that an entry opens its screen and that its
 * close button returns to the menu.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu and what it leads to (settings, help, rating...), the quit pop-up, local
/// notifications, analytics, Google Play and the SDK sample scenes.
/// </summary>
public class MenuTests : GameTest
{
	void OpenMainMenu()
	{
		Run("click btn_menu", "wait 1");
	}

	/// <summary>What the game prints while the action runs (the stand-ins print the services' calls).</summary>
	static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		// The finally block restores the console even if the action throws, so later output still
		// goes to the real console.
		Console.SetOut(printed);
		try { action(); }
		finally { Console.SetOut(console); }
		return printed.ToString();
	}

	/// <summary>
	/// Expects the main menu to be open already, and leaves it open for the next entry.
	/// </summary>
	void Opens<T>(string entry, string close) where T : PYUIObject
	{
		Run("click " + entry, "wait 1");
		Assert.True(Shown<T>(), entry + " opens " + typeof(T));
		Run("click " + close, "wait 1");
		Assert.False(Shown<T>());
		Assert.True(Shown<MainMenuOverlay>());
	}

	[Fact]
	public void TheMainMenusEntriesOpenTheirScreens()
	{
		Play();
		OpenMainMenu();
		Assert.True(Shown<MainMenuOverlay>());
		Opens<StarPowerOverlay>("StarPower", "Back");
		Opens<VipLoungeOverlay>("VipLounge", "Back");
		Opens<CollectableOverlay>("Collections", "Back");
		Opens<DailyOverlay>("Daily", "Back");
		Opens<FacebookPopUp>("Facebook", "Cancel");
		Opens<RateUsPopUp>("Rate", "OnSkip");
		Opens<SettingsLanguageOverlay>("Settings", "Back");
		Opens<TutorialOverlay>("Tutorial", "Back");
		// The last Back closes the main menu itself.
		Run("click Back", "wait 1");
		Assert.False(Shown<MainMenuOverlay>());
	}

	[Fact]
	public void AMenuEntryShowsItsMenusCountOnItsBadge()
	{
		Play();
		// The test UI unlocks collectibles, which must give the Collections menu a non-zero count.
		Run("click ToggleTestUI", "click btn_Unlock_Collectibles", "click ToggleTestUI", "wait 1");
		int unlocked = Singleton<MenuNotificationManager>.instance.GetMenuNotification(MenuNotificationManager.MenuNotificationType.Collections).count;
		Assert.True(unlocked > 0);
		OpenMainMenu();
		Transform menu = Get<MainMenuOverlay>().transform;
		// The badge is found by path under the overlay, and its label must show the manager's
		// count.
		Transform collections = menu.Find("Collections/badge");
		Assert.True(collections.gameObject.activeInHierarchy);
		Assert.Equal(unlocked.ToString(), collections.Find("label").GetComponent<UILabel>().text);
		// nothing to tell: no badge
		Assert.False(menu.Find("Settings/badge").gameObject.activeInHierarchy);
	}

	[Fact]
	public void ALanguageChosenInTheSettingsRelabelsTheGameIsKeptAndIsReportedToTheAnalytics()
	{
		Play();
		OpenMainMenu();
		Run("click Settings", "wait 1");
		Assert.Contains("label: English | label: French", Run("screen"));
		string printed = Printed(() => Run("click French"));
		// The three analytics services each print the event with the key spelled exactly as
		// logged.
		Assert.Contains("[Flurry] Button_Lanuage {lanuage_code=French}", printed);
		Assert.Contains("[GameAnalytics] design Button_Lanuage:French", printed);
		Assert.Contains("[UnityAnalytics] Button_Lanuage {lanuage_code=French}", printed);
		string screen = Run("wait 1", "screen");
		Assert.Contains("label: Anglais | label: Français", screen);
		Assert.Contains("txt_label: Tapez", screen);
		// Takes a snapshot of the status bar's French texts before the restart destroys these
		// labels.
		PYLabel[] labels = Singleton<GameController>.instance.statusBar.GetComponentsInChildren<PYLabel>();
		string[] texts = labels.Select(l => l.label.text).ToArray();

		Relaunch();
		// The chosen language survives a restart.
		Assert.Equal("French", Localization.language);
		Assert.Contains("txt_label: Tapez", Run("wait 1", "screen"));
		// the first run's labels and carousel entries, gone with it, are relabelled no more
		OpenMainMenu();
		Run("click Settings", "wait 1", "click English", "wait 1");
		// The old labels keep their French text, so they were not relabelled to English.
		Assert.Equal(texts, labels.Select(l => l.label.text));
		// Casting to UnityEngine.Object makes == null true for destroyed objects, so no handler
		// may remain whose target is a destroyed label or selector.
		Assert.DoesNotContain(Localization.onLocalize.GetInvocationList(), d => (d.Target is PYLabel || d.Target is MISARENSelector<Collectable> || d.Target is MISARENSelector<IAPItem>) && (UnityEngine.Object)d.Target == null);
	}

	[Fact]
	public void TheHelpTutorialsArePagedThroughFromTheMenu()
	{
		Play();
		OpenMainMenu();
		// Tutorial_3 has two pages.
		Run("click Tutorial", "wait 1", "click Tutorial_3", "wait 1");
		Assert.True(Shown<TutorialPopUp>());
		Assert.Contains("labelTitle: Merch | labelDescription: Buy merch to earn cash even when you do not tap | labelCount: 1/2", Run("screen"));
		Run("click OnRight", "wait 0.5");
		Assert.Contains("labelCount: 2/2", Run("screen"));
		// no page past the last
		Assert.Equal("no active object named OnRight", Run("click OnRight").Trim());
		Run("click OnLeft", "wait 0.5");
		Assert.Contains("labelCount: 1/2", Run("screen"));
		// the tabs switch tutorials
		Run("click Tab_1", "wait 0.5");
		Assert.Contains("labelTitle: Play | labelDescription: Tap the stage to play and earn cash | labelCount: 1/2", Run("screen"));
		Run("click OnContinue", "wait 1");
		Assert.False(Shown<TutorialPopUp>());
		Assert.True(Shown<TutorialOverlay>());
	}

	[Fact]
	public void TheBackKeyAsksBeforeQuittingAndQuittingSaves()
	{
		Play();
		// Five taps and a short wait earn some cash to compare after the restart.
		Run("tap 5", "wait 3");
		double cash = Cash;
		Assert.True(cash > 0);
		Run("key Escape", "wait 1");
		Assert.True(Shown<QuitPopUp>());
		Run("click Back", "wait 1");
		Assert.False(Shown<QuitPopUp>());

		// Quitting and launching again must restore the same cash, which shows it was saved on
		// quit.
		Run("key Escape", "wait 1", "click quit");
		Launch();
		Assert.Equal(cash, Cash);
	}

	[Fact]
	public void GoingToTheBackgroundSchedulesNotificationsAndComingBackClearsThem()
	{
		// The scheduled list is cleared first because it outlives a single test.
		NativeToolkit.scheduledNotifications.Clear();
		Play();
		Run("pause");
		// Going to the background schedules notifications 1 and 2; coming back clears them.
		Assert.Equal(new[] { 1, 2 }, NativeToolkit.scheduledNotifications.Select(n => n.id).OrderBy(id => id));
		Assert.All(NativeToolkit.scheduledNotifications, n => Assert.Equal("Your band misses you", n.title));
		// the second after 14 days, moved into the day's hours
		Assert.InRange(NativeToolkit.scheduledNotifications.Single(n => n.id == 2).delayInMinutes, 14 * 24 * 60, 15 * 24 * 60);
		Run("resume");
		Assert.Empty(NativeToolkit.scheduledNotifications);
	}

	[Fact]
	public void MerchOnSaleAddsASoldOutNotificationAndAllComeInTheDay()
	{
		NativeToolkit.scheduledNotifications.Clear();
		Play();
		Run("click ToggleTestUI", "click btn_plus1KT_Cash", "click ToggleTestUI", "wait 2");
		Run("click tab_merchandise", "wait 1", "click buttonPurchase", "click tab_merchandise", "wait 1");
		Assert.True(Singleton<MerchandiseManager>.instance.merchandiseList[0].isPurchased);
		Run("pause");
		// With merchandise bought, the pause also schedules notification 3, the sold-out message.
		NativeToolkit.LocalNotification soldOut = NativeToolkit.scheduledNotifications.Single(n => n.id == 3);
		Assert.Contains(soldOut.message, new[] { "Your merch is sold out: time to restock!", "The merch stand is empty" });
		// delivered between 09:00 and 23:00
		Assert.All(NativeToolkit.scheduledNotifications, n => Assert.InRange(DateTime.Now.AddMinutes(n.delayInMinutes).TimeOfDay, TimeSpan.FromHours(9) - TimeSpan.FromMinutes(1), TimeSpan.FromHours(23) + TimeSpan.FromMinutes(1)));
	}

	[Fact]
	public void TheSampleHubOpensEachSampleScene()
	{
		foreach (string[] pair in new[] {
			new[] { "OnAdNetworkPressed", "AdScene" }, new[] { "OnFlurryPressed", "FlurryScene" },
			new[] { "OnGameKitPressed", "GameKitScene" }, new[] { "OnNativePressed", "NativeScene" },
			new[] { "OnSocialPressed", "SocialScene" }, new[] { "OnStorePressed", "StoreScene" } })
		{
			// The hub is launched again for each pair, so every button starts from the hub.
			Launch("HubScene");
			Run("click " + pair[0], "wait 0.1");
			Assert.Equal(pair[1], Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheAdSampleCountsGemsForEachWatchedVideo()
	{
		Launch("AdScene");
		Run("click ShowVideoAd", "wait 0.5");
		// The first watched video adds 100 gems, and the second brings the total to 200.
		Assert.Contains("indicator: Is Video Ready: YES", Run("screen"));
		Assert.Contains("text: Gem : 100", Run("screen"));
		Run("click ShowVideoAd", "wait 0.5");
		Assert.Contains("text: Gem : 200", Run("screen"));
	}

	[Fact]
	public void TheStoreSampleShowsItsUnlockWhichBillingLeavesUnpaid()
	{
		Launch("StoreScene");
		// Billing cancels the purchase, so the unlock stays unpaid and the log records the
		// cancellation.
		Run("wait 0.1", "click OnPurchasedPressed:soomlastoretest_nc_at1_item1", "wait 0.5");
		string screen = Run("screen");
		Assert.Contains("unlock: not purchased yet", screen);
		Assert.Contains("logText: OnPurchaseCancelled soomlastoretest_nc_at1_item1", screen);
	}

	[Fact]
	public void AchievementsAndScoresAreSentOnlyOnceSignedInToGooglePlay()
	{
		Launch("GameKitScene");
		Run("wait 0.1");
		Assert.Contains("text: IS Authed: NO", Run("screen"));
		Run("click SubmitAchievement", "click SubmitLeaderboard");
		// Before sign-in, submissions record nothing.
		Assert.False(PlayGamesPlatform.Instance.achievements.ContainsKey("prestige"));
		Assert.False(PlayGamesPlatform.Instance.scores.ContainsKey("highest_level"));

		Run("click AuthenticatePlayer", "wait 0.1");
		Assert.Contains("text: IS Authed: YES", Run("screen"));
		Run("click SubmitAchievement", "click SubmitLeaderboard");
		// After sign-in the achievement is stored with 80 and the score with 1111.
		Assert.Equal(80, PlayGamesPlatform.Instance.achievements["prestige"]);
		Assert.Equal(1111, PlayGamesPlatform.Instance.scores["highest_level"]);
	}
}
