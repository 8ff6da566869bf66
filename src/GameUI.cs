/*
 * Controls a grid of event buttons, one for each ButtonType, which Start collects from the grid's
 * children and hides. Events from the merchandise, tutorial, UI and minigame managers show or hide
 * these buttons, and each visibility change is followed by grid.Reposition. A press arrives at
 * OnButtonPressed, which calls the method named "ON_" plus the enum name. Renaming an enum member
 * therefore needs the matching method renamed as well. ShowButton does nothing until Start has set
 * isReady.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUI : MonoBehaviour
{
	public enum ButtonType
	{
		B_EVENT,
		B_TIP,
		B_PROMO,
		B_OFFLINE,
		B_TUTORIAL,
		B_MERCH,
		B_DAILY,
		B_MG
	}
	private UIGrid grid;
	/// <summary>
	/// Filled in Start. A later child with the same type overwrites the earlier one. GetButton's
	/// indexer throws KeyNotFoundException for a type that no child has.
	/// </summary>
	private Dictionary<ButtonType, GameUIButton> buttons = new Dictionary<ButtonType, GameUIButton>();

	public GameEvent geTip;
	public GameEvent gePromo;
	public GameEvent geEvent;

	public Merchandise merchandise;

	public TutorialGroup tutorial;
	private TutorialGroup nextTutorial;

	public bool showRate;
	public bool showFacebook;

	public GameUIButton GetButton(ButtonType type)
	{
		return buttons[type];
	}

	private bool isReady;

	private void Start()
	{
		grid = GetComponentInChildren<UIGrid>();
		// Passing true includes inactive children, so buttons that are already hidden are found
		// too.
		GameUIButton[] allButtons = grid.GetComponentsInChildren<GameUIButton>(true);
		foreach (GameUIButton btn in allButtons)
		{
			buttons[btn.type] = btn;
			btn.GetComponent<UISprite>().MakePixelPerfect();
			SingletonPersistant<PYAnimationFramework>.instance.AddAnimatorAnimation(btn.gameObject, "ButtonEvent");
			btn.gameObject.SetActive(false);
		}

		Singleton<MerchandiseManager>.instance.OnOfflineEarningsPresent += OnOfflineEarningsPresent;
		Singleton<MerchandiseManager>.instance.OnMerchOutOfStock += OnMerchOutOfStock;
		Singleton<TutorialManager>.instance.OnTutorialReadyToShow += OnTutorialReadyToShow;
		Singleton<PYUIController>.instance.OnShow += OnShow;

		Singleton<MGController>.instance.OnMinigameReady += OnMinigameReady;

		// The first layout is delayed by Time.fixedDeltaTime seconds instead of running inside
		// Start.
		Invoke("RepositionGrid", Time.fixedDeltaTime);
		isReady = true;
	}

	private void RepositionGrid()
	{
		grid.Reposition();
	}

	private bool _freeDailyGift;
	/// <summary>
	/// The property is write-only. Setting it shows or hides the daily button to match the value.
	/// </summary>
	public bool freeDailyGift
	{
		set
		{
			_freeDailyGift = value;
			GetButton(ButtonType.B_DAILY).Animate(_freeDailyGift);
			grid.Reposition();
		}
	}

	private void OnMinigameReady(MGItem item, bool expire)
	{
		// An expiring minigame uses the MINIGAME_EXPIRE value as its duration. -1 means no timer,
		// because ShowButton only schedules expiry when duration > 0.
		GameUIButton btn = ShowButton(ButtonType.B_MG, expire ? Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.MINIGAME_EXPIRE) : -1);
		UISprite sprite = btn.GetComponent<UISprite>();
		// ShowButton returns the button even when it is already visible, so the sprite is updated
		// either way.
		sprite.spriteName = item.iconEventButton;
		sprite.MakePixelPerfect();
	}

	private void OnShow(PYUIObject ui)
	{
		// The exact type is compared, so subclasses of these UIs do not match.
		if (ui.GetType() == typeof(UI_merchandise))
		{
			GetButton(ButtonType.B_MERCH).Animate(false);
			grid.Reposition();
		}
		else if (ui.GetType() == typeof(VipLoungeOverlay))
		{
			GetButton(ButtonType.B_MG).Animate(false);
			grid.Reposition();
		}
	}

	private void OnMerchOutOfStock(Merchandise merch)
	{
		merchandise = merch;
		ShowButton(ButtonType.B_MERCH);
		Singleton<GameController>.instance.ShowUrgentNews("{0}: {1}", new object[] { "OUT_OF_STOCK", merch.itemName });
	}
	private void OnTutorialReadyToShow(TutorialGroup tutorial)
	{
		// Only one tutorial waits in the queue. A later arrival while one is still incomplete
		// replaces nextTutorial.
		if (this.tutorial != null && !this.tutorial.isTutorialComplete)
		{
			nextTutorial = tutorial;
		}
		else
		{
			this.tutorial = tutorial;
			ShowButton(ButtonType.B_TUTORIAL);
		}
	}
	private void OnOfflineEarningsPresent()
	{
		print("offline");
		// The offline button is shown only when there are positive earnings, and is hidden
		// otherwise.
		bool show = Singleton<MerchandiseManager>.instance.offlineEarnings > 0;
		GetButton(ButtonType.B_OFFLINE).Animate(show);
		grid.Reposition();
	}

	public void OnButtonPressed(GameUIButton btn)
	{
		// Any ButtonType value needs an ON_ method with exactly this name.
		Invoke("ON_" + btn.type.ToString(), 0);
		btn.Animate(false);
		grid.Reposition();
	}

	private void ON_B_DAILY()
	{
		Singleton<PYUIController>.instance.Show<DailyOverlay>();
	}

	private void ON_B_PROMO()
	{
		if (showRate)
		{
			showRate = false;
			Singleton<PYUIController>.instance.Show<RateUsPopUp>();
		}
		else if (showFacebook)
		{
			showFacebook = false;
			Singleton<PYUIController>.instance.Show<FacebookLikePopUp>();
		}
		else if (gePromo != null)
		{
			UI_promo_popup ui = Singleton<PYUIController>.instance.Show<UI_promo_popup>();
			ui.SetItem(gePromo);
		}
		// The promo is cleared on every path. A pending promo is therefore dropped when the rate
		// or Facebook popup is shown instead of it.
		gePromo = null;
	}

	private void ON_B_TIP()
	{
		if (geTip != null)
		{
			TipBoxAnimation tips = (Singleton<PYUIController>.instance.ShowForPath("Animation/Game/TipBoxAnimation", Constants.UI_LAYER_POPUP)).GetComponent<TipBoxAnimation>();
			// note: the TipBoxAnimation gameobject will still be a child of the popup layer when it is shown
			// we want to make sure that it's a child of the spine board so that it wiggles with the spine board
			tips.transform.SetParent(Singleton<GameController>.instance.spineRoot.transform, false);

			// Clearing the tip makes a second press do nothing until a new tip is set.
			geTip = null;
			tips.Unwrap();
		}
	}

	private void ON_B_EVENT()
	{
		if (geEvent != null)
		{
			// play card sound here, bc it doesn't animate the popup in any case
			Singleton<PYAudioController>.instance.GetSoundEffect("card_shuffling_sound", false).Play();

			UI_tarot_selection ts = Singleton<PYUIController>.instance.Show<UI_tarot_selection>();
			ts.gameEvent = geEvent;
			geEvent = null;
		}
	}

	private void ON_B_TUTORIAL()
	{
		if (tutorial != null)
		{
			// play "button" sound effect directly instead of relying on PYAudioButton, bc tutorial tutorial-ending results in this audio being stopped
			Singleton<PYAudioController>.instance.GetSoundEffect("button_generic").Play();

			// ShowTutorial(int) will show the next qualifying TutorialUI
			Singleton<TutorialManager>.instance.ShowTutorial(tutorial.tutorialNumber);
			// Promotes the queued tutorial and shows its button. If none is queued, this becomes null.
			tutorial = nextTutorial;
			nextTutorial = null;
			if (tutorial != null) ShowButton(ButtonType.B_TUTORIAL);
		}
	}

	private void ON_B_MERCH()
	{
		if (merchandise != null)
		{
			// play "button" sound effect directly instead of relying on PYAudioButton, bc popup may be closed too quickly before contextPos tween completes
			Singleton<PYAudioController>.instance.GetSoundEffect("button_generic").Play();

			UI_merchandise ui = Singleton<PYUIController>.instance.Show<UI_merchandise>();
			ui.CenterOnMerchandise(merchandise);
		}
	}

	private void ON_B_OFFLINE()
	{
		// On the first collection the flag is set and the PiggyBank popup is shown, and earnings
		// are gained only when the player accepts. Later collections skip the popup.
		if (Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.IS_OFFLINE_POPUP_DISPLAYED) <= 0)
		{
			Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.IS_OFFLINE_POPUP_DISPLAYED, 1f);
			Singleton<PYUIController>.instance.Show<PiggyBankPopUp>().OnAccept += () =>
			{
				GainOfflineEarningsHelper();
			};
		}
		else
		{
			GainOfflineEarningsHelper();
		}
	}

	private void ON_B_MG()
	{
		Singleton<MGController>.instance.ShowEntry();
	}

	private void GainOfflineEarningsHelper()
	{
		// The offline button's world position is passed in. A false result shows the no-connection
		// popup instead of the sound.
		if (Singleton<MerchandiseManager>.instance.GainOfflineEarnings(GetButton(ButtonType.B_OFFLINE).transform.position) == true)
		{
			PYAudioPlayer sound = Singleton<PYAudioController>.instance.GetSoundEffect("piggy_bank");
			sound.baseVolume = 0.33f;
			sound.Play();
		}
		else
		{
			Singleton<PYUIController>.instance.Show<PiggyBankNoConnectionPopUp>();
		}
	}

	public GameUIButton ShowButton(ButtonType type, float duration = -1, System.Action onExpire = null)
	{
		GameUIButton btn = GetButton(type);
		// An already visible button is neither re-animated nor given a second expiry timer.
		if (isReady && !btn.gameObject.activeSelf)
		{
			btn.Animate(true);
			grid.Reposition();

			if (duration > 0)
			{
				// After expiry the optional callback runs, and then the grid closes the gap left
				// by the button.
				btn.Expire(duration, () => 
				{
					if (onExpire != null) onExpire();
					grid.Reposition();
				});
			}
		}
		return btn;
	}
}
