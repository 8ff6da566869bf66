/*
 * Drives the running game through Run script commands (wait, tap, click, drag, invite, pause,
 * resume) and checks what the game's singletons hold afterwards: cash, gems, tap value, tip
 * counts, shown pop-ups and game values. Most tests start with Play, force a tip, event or promo
 * into play with Spawn, then step time in seconds and compare balances taken before and after.
 * Relaunch checks what survives a restart. WaitForServerTime, WatchTimeFetch and WaitFor follow
 * the server-clock answers that the daily card and login calendar depend on. Badges, the invite
 * cap and the news ticker are read straight off their managers and UI components.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Tips, events and promos; the top-bar menu and its badge; the daily scratch card and its video
/// card; the Facebook invite and rating; the login calendar; the news ticker.
/// </summary>
public class EventTests : GameTest
{
	/// <summary>
	/// Looked up through the controller on every use, so after Relaunch it reads whichever game UI
	/// the current controller holds.
	/// </summary>
	static GameUI Bar { get { return Singleton<GameController>.instance.gameUI; } }

	static bool ButtonShown(GameUI.ButtonType type)
	{
		// activeInHierarchy is used, so a button that is active itself but sits under a hidden
		// parent counts as not shown.
		return Bar.GetButton(type).gameObject.activeInHierarchy;
	}

	// rows of the Tips, Events and Promo tables
	const int TIP_COINS = 1, TIP_BAG = 3, TIP_GEM = 4;
	/// <summary>
	/// RADIO_HIT is the good event the tests expect to double the tap value; the other three are
	/// the bad events a video can skip.
	/// </summary>
	const int EVENT_RADIO_HIT = 0, EVENT_BROKEN_STRING = 4, EVENT_RAIN = 5, EVENT_NOISE = 6;
	const int PROMO_SPONSOR = 2;

	static void Spawn(GameEventManager.GameEventType type, int row)
	{
		// Asks the controller for this type's table row directly, so a test need not wait out the
		// spawners' intervals before the tip, event or promo exists.
		Singleton<GameEventController>.instance.GetGameEvent(type, row);
	}

	/// <summary>
	/// Read live on every use, so a value captured before a bonus can be compared with the value
	/// after it.
	/// </summary>
	static double TapValue { get { return Singleton<TapController>.instance.tapValue; } }

	// --- tips, events and promos ---

	[Fact]
	public void TheSpawnersThrowTipsAndOfferEventsAndPromos()
	{
		Play();
		HashSet<GameEventManager.GameEventType> spawned = new HashSet<GameEventManager.GameEventType>();
		bool eventButton = false, promoButton = false;
		// The button checks run inside the handler, at the moment of the spawn, so they prove the
		// event and promo buttons are visible as soon as their item appears.
		Singleton<GameEventController>.instance.OnGameEventSpawned += delegate (GameEvent ge) {
			spawned.Add(ge.type);
			eventButton |= ge.type == GameEventManager.GameEventType.GEEvent && ButtonShown(GameUI.ButtonType.B_EVENT);
			promoButton |= ge.type == GameEventManager.GameEventType.GEPromotion && ButtonShown(GameUI.ButtonType.B_PROMO);
		};
		// Advances one second at a time, up to twice the promo interval, and stops early once all
		// three types have been seen; with an interval of 60 that is at most 120 waits.
		for (int i = 0; i < 2 * Value(GameValueManager.GameValueType.PROMO_INTERVAL) && spawned.Count < 3; i++)
		{
			Run("wait 1");
		}
		// Only the tip is checked through the set, because the two button flags can only be true
		// if an event and a promo spawned.
		Assert.Contains(GameEventManager.GameEventType.GETip, spawned);
		Assert.True(eventButton);
		Assert.True(promoButton);
	}

	[Fact]
	public void ATappedTipPaysCashOrGems()
	{
		Play();
		double cash = Cash;
		Spawn(GameEventManager.GameEventType.GETip, TIP_BAG);
		// The first wait lets the bag appear before the tap, and the last lets the payout land;
		// the bag pays 20 times the base tap value, not the current one.
		Run("wait 1", "tap", "wait 1");
		Assert.Equal(cash + 20 * Singleton<TapController>.instance.baseTapValue, Cash);

		double gems = Gems;
		Spawn(GameEventManager.GameEventType.GETip, TIP_GEM);
		Run("wait 1");
		// A gem tip counts as a single tip, and tapping it brings the count back to zero.
		Assert.Equal(1, Singleton<GameEventController>.instance.TipCount);
		Run("tap", "wait 1");
		Assert.Equal(gems + 1, Gems);
		Assert.Equal(0, Singleton<GameEventController>.instance.TipCount);
	}

	[Fact]
	public void CoinsCollectThemselvesButABagWaitsForTheFinger()
	{
		Play();
		double cash = Cash;
		Spawn(GameEventManager.GameEventType.GETip, TIP_BAG);
		Spawn(GameEventManager.GameEventType.GETip, TIP_COINS);
		Run("wait 1");
		// The bag plus the coins row make four tips, so the coins row scatters three coins; after
		// the auto-collect delay only the untouched bag is left.
		Assert.Equal(4, Singleton<GameEventController>.instance.TipCount);
		Run("wait " + (Value(GameValueManager.GameValueType.TIP_AUTOCOLLECT_DELAY) + 1));
		Assert.Equal(1, Singleton<GameEventController>.instance.TipCount);
		// A lower bound rather than an equality: three coins pay at least three base tap values,
		// and cash may also change during the wait.
		Assert.True(Cash >= cash + 3 * Singleton<TapController>.instance.baseTapValue);
	}

	[Fact]
	public void APickedEventCardStartsItsBonusUntilItEnds()
	{
		Play();
		double tapValue = TapValue;
		Spawn(GameEventManager.GameEventType.GEEvent, EVENT_RADIO_HIT);
		// The event button opens the card selection; "click button" picks a card, and the skip
		// button stays hidden because the event is a good one.
		Run("click B_EVENT", "wait 0.2");
		Assert.True(Shown<UI_tarot_selection>());
		Run("click button", "wait 1");
		Assert.False(Get<UI_tarot_selection>().GetButton("btn_skip").gameObject.activeSelf);
		Run("click btn_accept", "wait 0.5");
		Assert.False(Shown<UI_tarot_selection>());
		// Accepting closes the selection and starts the bonus, which doubles the tap value.
		Assert.Equal(2 * tapValue, TapValue);

		// Twenty seconds is enough for this bonus to run out and return the tap value to what it
		// was.
		Run("wait 20");
		Assert.Equal(tapValue, TapValue);

		// with every bad event running, a good one's other cards have none left to show, and it is still dealt
		foreach (int row in new int[] { EVENT_BROKEN_STRING, EVENT_RAIN, EVENT_NOISE })
		{
			// Each bad event is picked and accepted in turn, so all three are running when the
			// good one is dealt.
			Spawn(GameEventManager.GameEventType.GEEvent, row);
			Run("click B_EVENT", "wait 0.2", "click button", "wait 1", "click btn_accept", "wait 0.5");
		}
		Spawn(GameEventManager.GameEventType.GEEvent, EVENT_RADIO_HIT);
		Run("click B_EVENT", "wait 0.2", "click button", "wait 1", "click btn_accept", "wait 0.5");
		Assert.False(Shown<UI_tarot_selection>());
		// The bonus is read from the manager's record for that row, because the selection has
		// already closed.
		Assert.True(Singleton<GameEventManager>.instance.GetGameEvent(GameEventManager.GameEventType.GEEvent, EVENT_RADIO_HIT).bonus.isActive);
	}

	[Fact]
	public void ABadEventCanBeSkippedByWatchingAVideo()
	{
		Play();
		double tapValue = TapValue;
		Spawn(GameEventManager.GameEventType.GEEvent, EVENT_BROKEN_STRING);
		Run("click B_EVENT", "wait 0.2", "click button", "wait 1");
		// For a bad event the skip button is shown after the pick; skipping closes the selection
		// and leaves the tap value unchanged.
		Run("click btn_skip", "wait 1");
		Assert.False(Shown<UI_tarot_selection>());
		Assert.Equal(tapValue, TapValue);
	}

	[Fact]
	public void APromoPaysOnlyWhenAccepted()
	{
		Play();
		double gems = Gems;
		Spawn(GameEventManager.GameEventType.GEPromotion, PROMO_SPONSOR);
		Run("click B_PROMO", "wait 0.5");
		Assert.True(Shown<UI_promo_popup>());
		// Skipping the promo pays nothing.
		Run("click btn_skip", "wait 1");
		Assert.Equal(gems, Gems);

		Spawn(GameEventManager.GameEventType.GEPromotion, PROMO_SPONSOR);
		// Accepting pays 3 gems once the two seconds have passed.
		Run("click B_PROMO", "wait 0.5", "click btn_accept", "wait 2");
		Assert.False(Shown<UI_promo_popup>());
		Assert.Equal(gems + 3, Gems);
	}

	[Fact]
	public void AnUnpressedEventButtonExpiresAPressedOneDoesNotHideTheNext()
	{
		Play();
		float delay = Value(GameValueManager.GameValueType.EVENT_EXPIRE_DELAY);
		Spawn(GameEventManager.GameEventType.GEEvent, EVENT_RADIO_HIT);
		// With a delay of 30, the button is still shown at 29 seconds and gone at 31.
		Run("wait " + (delay - 1));
		Assert.True(ButtonShown(GameUI.ButtonType.B_EVENT));
		Run("wait 2");
		Assert.False(ButtonShown(GameUI.ButtonType.B_EVENT));

		// pressed halfway, then offered again: the new button lasts its own full time
		Spawn(GameEventManager.GameEventType.GEEvent, EVENT_RADIO_HIT);
		// The button is pressed at the halfway point, and a new event is offered after it.
		Run("wait " + delay / 2, "click B_EVENT", "wait 0.5");
		Spawn(GameEventManager.GameEventType.GEEvent, EVENT_RADIO_HIT);
		// This brings the total to a full delay after the first spawn, but only half a delay after
		// the second, so the second button must still be shown.
		Run("wait " + delay / 2);
		Assert.True(ButtonShown(GameUI.ButtonType.B_EVENT));
	}

	// --- the menu button and its badge ---

	[Fact]
	public void TheMenuButtonOpensAndClosesTheMainMenu()
	{
		Play();
		// The menu button swaps its normal sprite to the close sprite while the menu is open, and
		// back again when it closes.
		UIButton menuButton = Singleton<GameController>.instance.statusBar.buttonMenu;
		Run("click btn_menu", "wait 0.5");
		Assert.True(Shown<MainMenuOverlay>());
		Assert.Equal("btn_menu_close", menuButton.normalSprite);
		Run("click btn_menu", "wait 0.5");
		Assert.False(Shown<MainMenuOverlay>());
		Assert.Equal("btn_menu", menuButton.normalSprite);

		// a tab's page closes the open menu
		Run("click btn_menu", "wait 0.5", "click tab_upgrade", "wait 0.5");
		Assert.False(Shown<MainMenuOverlay>());
		Assert.Equal("btn_menu", menuButton.normalSprite);
	}

	[Fact]
	public void TheMenuBadgeCountsTheVideoCardOnOfferAndKeepsItOverARestart()
	{
		Play();
		MenuNotificationBadge badge = Singleton<GameController>.instance.statusBar.badgeNotification;
		// Taking the free card puts the video card on offer, which adds one to the badge; its
		// label and visibility must follow the count.
		int before = badge.count;
		Run("click B_DAILY", "wait 0.5", "click OnFreeCard", "wait 0.5");
		Assert.Equal(before + 1, badge.count);
		Assert.Equal((before + 1).ToString(), badge.label.text);
		Assert.True(badge.gameObject.activeInHierarchy);

		Relaunch();
		Run("wait 1");
		// After the restart, the Daily notification is read from the manager, and the badge is
		// fetched again from the new status bar.
		Assert.Equal(1, Singleton<MenuNotificationManager>.instance.GetMenuNotification(MenuNotificationManager.MenuNotificationType.Daily).count);
		badge = Singleton<GameController>.instance.statusBar.badgeNotification;
		// The badge shows the total across all menus, not only the Daily count.
		Assert.Equal(Singleton<MenuNotificationManager>.instance.TotalNotificationCount().ToString(), badge.label.text);
	}

	// --- the daily scratch card, and the video card ---

	/// <summary>Strokes out from the middle of the card, round it, until it is off the screen: once
	/// the foil is scratched off (it is a unit wide), the card shows its gift by itself.</summary>
	void Scratch()
	{
		// Makes up to 16 strokes, each 0.7 out from the middle, at angles of i·π/8, which sweeps a
		// full circle in 22.5° steps. The loop stops early once the pop-up closes.
		for (int i = 0; i < 16 && Shown<DailyGiftPopUp>(); i++)
		{
			double angle = Math.PI * i / 8;
			// The invariant culture keeps the decimal point a dot in any locale, and the format
			// trims to two places: i = 1 gives "0.65 0.27".
			Run(string.Format(CultureInfo.InvariantCulture, "drag DailyGiftPopUp {0:0.##} {1:0.##}", 0.7 * Math.Cos(angle), 0.7 * Math.Sin(angle)));
		}
		// Gives the scratched card time to reveal its gift.
		Run("wait 2");
	}

	[Fact]
	public void TheFreeScratchCardPaysItsPrize()
	{
		Play();
		Assert.True(ButtonShown(GameUI.ButtonType.B_DAILY));
		Run("click B_DAILY", "wait 0.5");
		Assert.True(Shown<DailyOverlay>());
		Run("click OnFreeCard", "wait 0.5");
		Assert.True(Shown<DailyGiftPopUp>());
		Scratch();
		Assert.True(Shown<UI_scratch_card_popup>());

		DailyGift gift = Get<UI_scratch_card_popup>().gift;
		// The multiplier label carries the gift's localized description.
		Assert.Equal(Localization.Get(gift.description), Get<UI_scratch_card_popup>().labelMultiplier.text);
		double gems = Gems, cash = Cash, passes = Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.VIPPASS);
		Run("click OnAccept", "wait 2");
		Assert.False(Shown<UI_scratch_card_popup>());
		// Premium and VIP-pass gifts add exactly their value. Tap cash depends on the tap value,
		// so only a rise is checked. Any other bonus type only has to start running.
		switch (gift.bonus.type)
		{
		case BonusManager.BonusType.BONUS_PREMIUM:
			Assert.Equal(gems + gift.bonus.value, Gems);
			break;
		case BonusManager.BonusType.BONUS_VIP_PASS:
			Assert.Equal(passes + gift.bonus.value, Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.VIPPASS));
			break;
		case BonusManager.BonusType.BONUS_TAP_CASH:
			Assert.True(Cash > cash);
			break;
		default:
			Assert.True(gift.bonus.isActive);
			break;
		}
	}

	[Fact]
	public void AGiftIsDrawnTheLessOftenTheRarerItIsAndNotWhileItsBonusRuns()
	{
		Play();
		Dictionary<string, int> drawn = new Dictionary<string, int>();
		// 600 draws give enough samples for the ratio check below to be stable.
		for (int i = 0; i < 600; i++)
		{
			string gift = Singleton<DailyGiftManager>.instance.GetRandomDailyGift(DailyGiftManager.DailyGiftType.DailyGiftPremium).itemName;
			drawn[gift] = drawn.ContainsKey(gift) ? drawn[gift] + 1 : 1;
		}
		// rarity 0 against rarity 2: three times as often
		Assert.InRange(drawn["GIFT_GEMS_SMALL"], 2 * drawn["GIFT_GEMS_BIG"], 4 * drawn["GIFT_GEMS_BIG"]);
		Assert.True(drawn["GIFT_GEMS_BIG"] > 0);
		Assert.True(drawn["GIFT_TAP"] > 0);

		// a timed gift is not drawn while its bonus runs
		Singleton<DailyGiftManager>.instance.GetItem("GIFT_TAP").bonus.Activate();
		for (int i = 0; i < 200; i++)
		{
			Assert.NotEqual("GIFT_TAP", Singleton<DailyGiftManager>.instance.GetRandomDailyGift(DailyGiftManager.DailyGiftType.DailyGiftPremium).itemName);
		}
	}

	[Fact]
	public void OneFreeCardADayThenOneVideoCardThenGems()
	{
		Play();
		// Waits for the server's time before the first claim, so the day counted for it comes from
		// the server's clock.
		WaitForServerTime();
		Run("click B_DAILY", "wait 0.5", "click OnFreeCard", "wait 0.5");
		Scratch();
		Run("click OnAccept", "wait 2");
		// The free card is gone once claimed, and it stays gone after a restart.
		Assert.False(ButtonShown(GameUI.ButtonType.B_DAILY));
		Relaunch();
		Run("wait 1");
		Assert.False(ButtonShown(GameUI.ButtonType.B_DAILY));

		// the video card from the main menu: the ad, its reward pop-up, then the card
		Run("click btn_menu", "wait 1", "click Daily", "wait 0.5");
		DailyOverlay overlay = Get<DailyOverlay>();
		Assert.True(Shown<DailyOverlay>());
		// On the same day the free button is hidden and the video button is offered instead.
		Assert.False(overlay.buttonFree.gameObject.activeSelf);
		Assert.True(overlay.buttonVideo.gameObject.activeSelf);
		Run("click OnBuyCardWithVideo", "wait 0.5");
		Assert.True(Shown<VideoRewardPopUp>());
		Run("click Accept", "wait 0.5");
		Assert.True(Shown<DailyGiftPopUp>());
		// The free card and the video card make two cards today.
		Assert.Equal(2, Value(GameValueManager.GameValueType.DAILY_GIFTS_TODAY));

		// then only for gems, and not when short of them
		Scratch();
		Run("click OnAccept", "wait 2");
		Run("click btn_menu", "wait 1", "click Daily", "wait 0.5");
		Assert.True(Shown<DailyOverlay>());
		// The overlay fetched earlier is checked again: after the video card it no longer offers
		// the video button.
		Assert.False(overlay.buttonVideo.gameObject.activeSelf);
		float cost = Value(GameValueManager.GameValueType.DAILY_GIFT_COST);
		double gems = Gems;
		Assert.True(gems >= cost);
		Run("click OnBuyCard", "wait 0.5");
		Assert.Equal(gems - cost, Gems);
		Assert.True(Shown<DailyGiftPopUp>());
		Scratch();
		Run("click OnAccept", "wait 2");
		// Spending leaves exactly cost − 1 gems, one short of the price, so buying must fail
		// without touching the balance.
		Singleton<CurrencyManager>.instance.SpendCurrency(CurrencyManager.CurrencyType.PREMIUM, Gems - (cost - 1));
		Run("click btn_menu", "wait 1", "click Daily", "wait 0.5", "click OnBuyCard", "wait 0.5");
		Assert.Equal(cost - 1, Gems);
		Assert.False(Shown<DailyGiftPopUp>());

		// a new day by the server's clock makes the card free again
		WaitForServerTime();
		// The test UI moves the device a day forward; pause and resume make the game check the day
		// again against the server.
		Singleton<GameController>.instance.testUI.btn_plus1_Day();
		Run("pause", "resume");
		WaitForServerTime();
		Run("wait 0.5");
		// The new day resets the count of cards taken and shows the daily button again.
		Assert.Equal(0, Value(GameValueManager.GameValueType.DAILY_GIFTS_TODAY));
		Assert.True(ButtonShown(GameUI.ButtonType.B_DAILY));
	}

	// --- the Facebook invite and rating ---

	[Fact]
	public void InvitedFacebookFriendsPayGemsUpToTheCapAlsoAfterAnEncore()
	{
		Play();
		float reward = Value(GameValueManager.GameValueType.FACEBOOK_REWARD);
		float cap = Value(GameValueManager.GameValueType.FACEBOOK_INVITE_CAP);
		// Opens the invite pop-up once and cancels it before the encore rebuilds the scene.
		Run("click btn_menu", "wait 1", "click Facebook", "wait 1", "click Cancel", "wait 1");
		// the encore builds the scene again
		Singleton<GameController>.instance.testUI.btn_Encore();
		// "Skip" dismisses what the encore shows, so the menu can be reached again.
		Run("wait 1", "click Skip", "wait 1");

		// Logging out means the next press on Invite has to sign in first.
		FUSocialManager.Instance.Logout();
		double gems = Gems;
		// the first press signs in, the second invites: the player picks two friends
		Run("wait 0.5", "click btn_menu", "wait 1", "click Facebook", "wait 1", "click Invite", "wait 1");
		// The first press only signed in, so no dialog is open and the invite command reports
		// that.
		Assert.Equal("no invite dialog open", Run("invite ann bob").Trim());
		Run("click Facebook", "wait 1", "click Invite", "wait 1", "invite ann bob", "wait 1");
		Assert.True(Shown<FacebookRewardPopUp>());
		Run("click Collect", "wait 2");
		// Two friends pay twice the reward and add two to the invite count.
		Assert.Equal(gems + 2 * reward, Gems);
		Assert.Equal(2, Value(GameValueManager.GameValueType.FACEBOOK_INVITES));

		// a cancelled invite pays nothing; only the invites left under the cap pay
		Run("click Facebook", "wait 1", "click Invite", "wait 1", "invite cancel", "wait 1");
		Assert.False(Shown<FacebookRewardPopUp>());
		// With a cap of 10, the count starts at 9: only one of the two invites pays, and the count
		// stops at 10.
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.FACEBOOK_INVITES, cap - 1);
		Run("click Facebook", "wait 1", "click Invite", "wait 1", "invite ann bob", "wait 1", "click Collect", "wait 2");
		Assert.Equal(gems + 3 * reward, Gems);
		Assert.Equal(cap, Value(GameValueManager.GameValueType.FACEBOOK_INVITES));

		// past the cap, as after the cap is lowered, invites pay nothing and the count stays
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.FACEBOOK_INVITES, cap + 2);
		Run("click Facebook", "wait 1", "click Invite", "wait 1", "invite ann bob", "wait 1", "click Collect", "wait 2");
		Assert.Equal(gems + 3 * reward, Gems);
		// The count stays above the cap rather than being clamped down to it.
		Assert.Equal(cap + 2, Value(GameValueManager.GameValueType.FACEBOOK_INVITES));
	}

	[Fact]
	public void RatingTheGamePaysGemsOncePerVersion()
	{
		Play();
		double gems = Gems;
		Run("click btn_menu", "wait 1", "click Rate", "wait 1");
		Assert.True(Shown<RateUsPopUp>());
		// The title shows the unclaimed text before the first rating.
		Assert.Equal(Localization.Get("RATE_DESC"), Get<RateUsPopUp>().labelTitle.text);
		Run("click OnRate", "wait 2");
		Assert.False(Shown<RateUsPopUp>());
		Assert.Equal(gems + Value(GameValueManager.GameValueType.RATE_REWARD), Gems);

		Relaunch();
		Run("click btn_menu", "wait 1", "click Rate", "wait 1");
		// After a restart the claimed title shows, and rating again pays nothing.
		Assert.Equal(Localization.Get("RATE_DESC_CLAIMED"), Get<RateUsPopUp>().labelTitle.text);
		Run("click OnRate", "wait 2");
		Assert.Equal(gems + Value(GameValueManager.GameValueType.RATE_REWARD), Gems);
	}

	// --- the login calendar ---

	[Fact]
	public void TheLoginCalendarShowsOnANewDayByTheServersClockAndPaysTheDaysBonus()
	{
		// The calendar must appear by itself at launch, so this test launches directly instead of
		// calling Play.
		Launch("GameScene", false);
		// The watcher is installed straight after launch so it sees the first time answer.
		TimeFetch fetch = WatchTimeFetch();
		WaitFor(() => fetch.answers == 1);
		// The answer was handled on the thread that runs the frames, not on a worker thread.
		Assert.False(fetch.offMainThread);
		Run("wait 0.5");
		Assert.True(Shown<UI_login_calendar>());
		LoginBonus day1 = Singleton<LoginBonusManager>.instance.GetItem("DAY_1");
		Assert.Equal(day1.bonus.description, Get<UI_login_calendar>().GetLabel("txt_bonus").label.text);
		double cash = Cash;
		Run("click btn_claim", "wait 1");
		Assert.False(Shown<UI_login_calendar>());
		// The day-one bonus pays its value times the current tap value in cash.
		Assert.Equal(cash + day1.bonus.value * TapValue, Cash);

		// a new day by the device's count, but not a day since the claim by the server's clock
		Singleton<GameController>.instance.testUI.btn_plus1_Day();
		Run("pause", "resume");
		// Waits for the second answer, so the check below reflects what the server's clock
		// decided.
		WaitFor(() => fetch.answers == 2);
		Assert.False(Shown<UI_login_calendar>());

		Relaunch();
		// The claim is kept across a restart, so the next reward is day 2.
		Assert.Equal(2, Singleton<LoginBonusManager>.instance.GetRewardDay());
	}

	/// <summary>
	/// Shared between the test and the wrapped listener: answers counts the handled fetches, and
	/// offMainThread records any fetch handled off the starting thread.
	/// </summary>
	class TimeFetch
	{
		public int answers;
		public bool offMainThread;
	}

	/// <summary>Counts the answers of the login calendar's time fetch as its listener gets them.</summary>
	static TimeFetch WatchTimeFetch()
	{
		TimeFetch fetch = new TimeFetch();
		// Records the calling thread so the wrapper can tell whether an answer arrives on a
		// different one.
		int mainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
		FUUtilityManager utility = FUSingleton<FUUtilityManager>.instance;
		// Keeps the game's own listener so the wrapper can pass every answer on to it.
		FUUtilityManager.FUUtilityTimeFetchedDelegate listener = utility.OnFUUtilityTimeFetched;
		utility.OnFUUtilityTimeFetched = delegate (bool success, System.DateTime time) {
			fetch.offMainThread |= System.Threading.Thread.CurrentThread.ManagedThreadId != mainThread;
			// The game's listener runs before the count goes up, so when WaitFor sees the new
			// count the game has already handled that answer.
			listener(success, time);
			fetch.answers++;
		};
		return fetch;
	}

	/// <summary>Runs frames, a little slower than the game's clock, until done.</summary>
	static void WaitFor(System.Func<bool> done)
	{
		// At most 1000 frames, with a 10 ms sleep before each, so the wait lasts roughly ten
		// seconds at most. It returns without failing, which leaves the following asserts to catch
		// a timeout.
		for (int i = 0; i < 1000 && !done(); i++)
		{
			System.Threading.Thread.Sleep(10);
			Engine.Frame();
		}
		// One more frame lets the game react to the answer it has just handled.
		Engine.Frame();
	}

	// --- the news ticker ---

	[Fact]
	public void TheTickerScrollsHeadlinesAndFlashesAnOutOfStockAlert()
	{
		Play();
		NewsPanelUI news = Singleton<GameController>.instance.newsPanel;
		HashSet<string> headlines = new HashSet<string>();
		// Samples the ticker every two seconds for a minute.
		for (int i = 0; i < 30; i++)
		{
			Run("wait 2");
			headlines.Add(news.label.text);
		}
		// More than one distinct headline means the ticker scrolled.
		Assert.True(headlines.Count > 1);
		List<string> table = new List<string>();
		foreach (string item in Singleton<NewsManager>.instance.items.Keys) table.Add(Localization.Get(item));
		// Every headline seen must be the localized text of one of the NewsManager items.
		Assert.All(headlines, h => Assert.Contains(h, table));

		// The test UI supplies the cash for the purchase; the merchandise tab is then opened, the
		// item bought, and the tab closed again.
		Run("click ToggleTestUI", "click btn_plus1KT_Cash", "click ToggleTestUI", "wait 2");
		Run("click tab_merchandise", "wait 1", "click buttonPurchase", "click tab_merchandise");
		Merchandise stickers = Singleton<MerchandiseManager>.instance.GetItem("Stickers");
		Assert.True(stickers.isPurchased);
		// Waits up to 600 seconds for the stickers to run out of stock.
		for (int i = 0; i < 600 && !stickers.isOutOfStock; i++) Run("wait 1");
		Run("wait 1");
		Assert.True(news.labelUrgent.gameObject.activeInHierarchy);
		Assert.Equal(Localization.Get("OUT_OF_STOCK") + ": " + Localization.Get("Stickers"), news.labelUrgent.text);
		// The urgent alert is gone within six seconds.
		Run("wait 6");
		Assert.False(news.labelUrgent.gameObject.activeInHierarchy);
	}
}
