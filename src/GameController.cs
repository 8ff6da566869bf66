using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Root of the game scene. Awake creates the scene's objects and joins them; once the profile is
/// loaded it runs the start-up that nothing else calls.
/// </summary>
public class GameController : Singleton<GameController>
{
	public GameUI gameUI;
	public UI_status_bar statusBar;
	public PYUIObjectExtended lowerBar;
	public TutorialForcedInfo tutorialForcedInfo;
	public TestUI testUI;
	public NewsPanelUI newsPanel;
	public TouchBlocker touchBlocker;

	public GameObject tapTrigger;
	public GameObject spineRoot;
	public GameObject spineEffectsRoot;

	public Transform coinAnimationRoot;
	public Transform coinAnimationMerchRoot;
	public Transform coinBurstRoot;

	public List<UIWidget> tipStartAreas = new List<UIWidget>();
	public List<UIWidget> tipEndAreas = new List<UIWidget>();

	public Player player;
	public Guitarist bassist;
	public Drummer drummer;
	public Keyboardist keyboardist;

	public FUStoreManager storeManager;

	public float dialogueDuration = 3f;

	public GameAnimationController gameAnimationController {
		get {
			return Singleton<GameAnimationController>.instance;
		}
	}

	// Managers under ProfileManager, in load and restore order: game values first, bonuses before
	// the merchandise that restores its paywalls from them, lessons and IAP before the requirements
	// that read them, requirements before the items, goals and tutorials that hold them, player items
	// before the player.
	static readonly Type[] managers = {
		typeof(GameValueManager), typeof(BonusManager), typeof(CurrencyManager), typeof(LessonManager),
		typeof(IAPManager), typeof(StatisticsManager), typeof(MerchandiseManager), typeof(RequirementManager),
		typeof(PlayerItemManager), typeof(PlayerManager), typeof(BackgroundManager), typeof(StarPowerManager),
		typeof(CollectableManager), typeof(GameEventManager), typeof(LoginBonusManager), typeof(MGManager),
		typeof(MGSpawnerManager), typeof(NewsManager), typeof(NotificationManager), typeof(DailyGiftManager),
		typeof(DialogueManager), typeof(TutorialManager), typeof(TutorialForcedManager), typeof(MenuNotificationManager),
		typeof(ResetManager)
	};

	static readonly Type[] singletons = {
		typeof(PYUIController), typeof(LocalizationManager),
		typeof(PYAudioController), typeof(GameAudioController), typeof(TapController), typeof(GameEventController),
		typeof(GameAnimationController), typeof(TimeController), typeof(MGController), typeof(AtlasController),
		typeof(SeasonalController), typeof(DataMappingController), typeof(UIController), typeof(FUUtilityManager)
	};

	public override void Awake()
	{
		base.Awake();
		storeManager = FUStoreManager.Instance;

		// the controllers that read tables and make objects from prefabs
		AddObject(typeof(CSVController), gameObject);
		AddObject(typeof(PYPrefabController), gameObject);

		// the stage first: the band is set up when the profile equips it
		spineRoot = AddObject(typeof(Transform), gameObject).gameObject;
		spineRoot.name = "spineRoot";
		spineEffectsRoot = AddObject(typeof(Transform), spineRoot).gameObject;
		spineEffectsRoot.name = "spineEffectsRoot";
		player = AddView<Player>("Game/Player", spineRoot);
		bassist = AddView<Guitarist>("Game/Bassist", spineRoot);
		drummer = AddView<Drummer>("Game/Drummer", spineRoot);
		keyboardist = AddView<Keyboardist>("Game/Keyboardist", spineRoot);
		coinAnimationRoot = AddPoint("coinAnimationRoot", new Vector3(360, 640, 0));
		coinAnimationMerchRoot = AddPoint("coinAnimationMerchRoot", new Vector3(360, 900, 0));
		coinBurstRoot = AddPoint("coinBurstRoot", new Vector3(360, 640, 0));
		tipStartAreas.Add(AddArea("tipStartArea", new Vector3(360, 120, 0)));
		tipEndAreas.Add(AddArea("tipEndArea", new Vector3(360, 640, 0)));

		// the event buttons start first: the profile shows some of them when it loads
		gameUI = AddView<GameUI>("Game/GameUI", null);
		// each event button reports its press to the bar
		foreach (GameUIButton button in gameUI.GetComponentsInChildren<GameUIButton>(true))
		{
			Bind(button, button.name, gameUI.OnButtonPressed);
		}

		// the profile next, so that its Start loads the managers before any other Start reads them
		GameObject profile = AddObject(typeof(ProfileManager), gameObject).gameObject;
		foreach (Type t in managers)
		{
			AddObject(t, profile);
		}
		Singleton<ProfileManager>.instance.OnProfileLoaded += OnProfileLoaded;

		foreach (Type t in singletons)
		{
			AddObject(t, gameObject);
		}
		CreateLayers();

		SetToLayer(spineRoot, PYGameLayerController.PYGameLayerType.Default);

		// the finger's trigger that collects tips
		tapTrigger = new GameObject("tapTrigger");
		tapTrigger.tag = "TapTrigger";
		tapTrigger.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider trigger = tapTrigger.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(200, 200, 2000);
		tapTrigger.transform.SetParent(transform, false);
		tapTrigger.SetActive(false);

		// the HUD
		statusBar = AddView<UI_status_bar>("Game/StatusBar", null);
		SetToLayer(statusBar.gameObject, PYGameLayerController.PYGameLayerType.Game);
		lowerBar = AddView<PYUIObjectExtended>("Game/LowerBar", null);
		SetToLayer(lowerBar.gameObject, PYGameLayerController.PYGameLayerType.Game);
		SetToLayer(AddView<UI_pull_up>("Game/PullUp", null).gameObject, PYGameLayerController.PYGameLayerType.PullUp);
		SetToLayer(gameUI.gameObject, PYGameLayerController.PYGameLayerType.Game);
		newsPanel = statusBar.GetComponentInChildren<NewsPanelUI>(true);
		testUI = AddView<TestUI>("Game/TestUI", null);
		SetToLayer(testUI.gameObject, PYGameLayerController.PYGameLayerType.AnimationFG);
		testUI.gameObject.SetActive(false);
		UIButton toggle = AddView<UIButton>("Game/ToggleTestUI", null);
		toggle.onClick.Add(new EventDelegate(testUI, "ToggleTestUI"));
		SetToLayer(toggle.gameObject, PYGameLayerController.PYGameLayerType.AnimationFG);
		tutorialForcedInfo = AddView<TutorialForcedInfo>("Game/TutorialForcedInfo", null);
		SetToLayer(tutorialForcedInfo.gameObject, PYGameLayerController.PYGameLayerType.Tutorial);
		foreach (string hand in new string[] { "Game/TutorialForcedHandTap", "Game/TutorialForcedHandSelect", "Game/TutorialForcedHandScratch", "Game/TutorialForcedArrow" })
		{
			SetToLayer(AddView<Transform>(hand, null).gameObject, PYGameLayerController.PYGameLayerType.Tutorial);
		}
		TransitionOverlay transition = AddView<TransitionOverlay>("Game/TransitionOverlay", null);
		SetToLayer(transition.gameObject, PYGameLayerController.PYGameLayerType.AnimationFG);
		transition.gameObject.SetActive(false);
		Singleton<MGController>.instance.transition = transition;
		touchBlocker = AddView<TouchBlocker>("Game/TouchBlocker", null);
		SetToLayer(touchBlocker.gameObject, PYGameLayerController.PYGameLayerType.TouchBlocker);
		touchBlocker.theCollider.enabled = false;

	}

	Component AddObject(Type type, GameObject parent)
	{
		GameObject obj = new GameObject(type.Name);
		obj.transform.SetParent(parent.transform, false);
		return type == typeof(Transform) ? obj.transform : obj.AddComponent(type);
	}

	T AddView<T>(string path, GameObject parent) where T : Component
	{
		GameObject obj = Macro.InstantiatePrefab(path, parent);
		obj.name = obj.name.Replace("(Clone)", string.Empty);
		return obj.GetComponent<T>();
	}

	Transform AddPoint(string pointName, Vector3 position)
	{
		Transform point = AddObject(typeof(Transform), spineRoot) as Transform;
		point.name = pointName;
		point.position = position;
		return point;
	}

	UIWidget AddArea(string areaName, Vector3 position)
	{
		UIWidget area = AddObject(typeof(UIWidget), spineRoot) as UIWidget;
		area.name = areaName;
		area.width = 160;
		area.height = 100;
		area.transform.position = position;
		return area;
	}

	/// <summary>
	/// The button's click hands the button to its handler.
	/// </summary>
	void Bind<T>(T button, string buttonName, Action<T> handler) where T : Component
	{
		button.name = buttonName;
		EventDelegate.Set(button.GetComponent<UIButton>().onClick, delegate () {
			handler(button);
		});
	}

	void SetToLayer(GameObject obj, PYGameLayerController.PYGameLayerType type)
	{
		Singleton<PYGameLayerController>.instance.SetGameObjectToLayer(obj, type);
	}

	/// <summary>
	/// The UI root holds one node per game layer, each with the camera and NGUI camera that render
	/// the Unity layer of the same name.
	/// </summary>
	void CreateLayers()
	{
		GameObject root = new GameObject("UIRoot");
		root.transform.SetParent(transform, false);
		root.SetActive(false);
		root.AddComponent<UIRoot>();
		foreach (PYGameLayerController.PYGameLayerType type in PYUtil.GetEnumArray<PYGameLayerController.PYGameLayerType>())
		{
			GameObject node = new GameObject("Layer" + type.ToString());
			node.transform.SetParent(root.transform, false);
			node.layer = LayerMask.NameToLayer(type.ToString());
			node.AddComponent<UIPanel>();
			Camera cam = node.AddComponent<Camera>();
			cam.cullingMask = 1 << node.layer;
			node.AddComponent<UICamera>();
		}
		root.AddComponent<PYGameLayerController>();
		root.SetActive(true);
	}

	void OnProfileLoaded()
	{
		Singleton<AtlasController>.instance.Initialize();
		foreach (PYUIObject ui in Singleton<PYUIController>.instance.Initialize())
		{
			SetToLayer(ui.gameObject, ui is MISARENPopUp ? PYGameLayerController.PYGameLayerType.PopUp
				: ui is UI_overlay_pull_up ? PYGameLayerController.PYGameLayerType.PullUp
				: PYGameLayerController.PYGameLayerType.Overlay);
			// a menu button opens the menu of its type
			foreach (MenuNotificationButton button in ui.GetComponentsInChildren<MenuNotificationButton>(true))
			{
				Bind(button, button.name, delegate (MenuNotificationButton pressed) {
					Singleton<MenuNotificationManager>.instance.ShowMenu(pressed.type, false);
				});
			}
			// the buttons a screen clones from its template call the screen with themselves (the
			// editor's bindings), each named after what it opens
			SettingsLanguageOverlay settings = ui as SettingsLanguageOverlay;
			if (settings != null)
			{
				foreach (SettingsLanguageButton button in settings.languageButtons.Values)
				{
					Bind(button, button.language, settings.OnLanguageSelected);
				}
			}
			TutorialOverlay tutorials = ui as TutorialOverlay;
			if (tutorials != null)
			{
				foreach (TutorialOverlayButton button in tutorials.grid.GetComponentsInChildren<TutorialOverlayButton>(true))
				{
					Bind(button, "Tutorial_" + button.tutorialNumber, tutorials.OpenTutorial);
				}
			}
			TutorialPopUp tutorial = ui as TutorialPopUp;
			if (tutorial != null)
			{
				foreach (TutorialTab tab in tutorial.grid.GetComponentsInChildren<TutorialTab>(true))
				{
					Bind(tab, "Tab_" + tab.tutorialNumber, tutorial.OnTabClicked);
				}
			}
		}
		// the Christmas panel sits on the status bar while the season is on
		if (Singleton<SeasonalController>.instance.seasonalSuffix.Length > 0)
		{
			XMASPanel xmasPanel = AddView<XMASPanel>("Game/XMASPanel", statusBar.gameObject);
			xmasPanel.buttonOpen.onClick.Add(new EventDelegate(xmasPanel, "OpenStatus"));
			Singleton<SeasonalController>.instance.xmasPanel = xmasPanel;
		}
		Singleton<GameAnimationController>.instance.Initialize();
		Singleton<GameEventController>.instance.Initialize();

		Singleton<PlayerManager>.instance.OnPlayerItemEquiped += ApplyItem;
		foreach (PlayerItem item in Singleton<PlayerManager>.instance.items.Values)
		{
			ApplyItem(item);
		}
		Singleton<TapController>.instance.OnTapLevelChanged += delegate (TapController.TapLevel level) {
			UpdateBand(level);
		};
		statusBar.boostBar.OnBoostStatusChanged += delegate (bool isBoost) {
			UpdateBand(Singleton<TapController>.instance.tapLevel);
		};
		// The tap rate is what lifts the tap level out of None, autotune or not.
		Singleton<TapController>.instance.InvokeRepeating("CalculateTPS", 0.01f, 0.2f);
		Singleton<GameAudioController>.instance.Initialize();
		// the band and the audience speak, each after its own delay
		InvokeRepeating("BandDialogue", Value(GameValueManager.GameValueType.DIALOGUE_DELAY_BAND), Value(GameValueManager.GameValueType.DIALOGUE_DELAY_BAND));
		InvokeRepeating("AudienceDialogue", Value(GameValueManager.GameValueType.DIALOGUE_DELAY_AUDIENCE), Value(GameValueManager.GameValueType.DIALOGUE_DELAY_AUDIENCE));
		Singleton<TimeController>.instance.OnNewDay += Singleton<LoginBonusManager>.instance.NewDay;
		// the login calendar compares its last claim with the time it fetches on a new day
		Singleton<TimeController>.instance.OnNewDay += FUSingleton<FUUtilityManager>.instance.GetUTCTimeASyncFromHeadRequest;

		if (Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.IS_COMIC_DISPLAYED) <= 0)
		{
			Singleton<PYUIController>.instance.Show<IntroComic>().OnIntroComicSkipped += delegate () {
				Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.IS_COMIC_DISPLAYED, 1);
				Singleton<TutorialForcedManager>.instance.Initialize();
			};
		}
		else
		{
			// after the tutorial hands' Start, which hides them
			Singleton<TutorialForcedManager>.instance.Invoke("Initialize", 0f);
		}
	}

	void Update()
	{
		// The trigger follows the finger while it is down, so tips under it are collected.
		bool down = Input.GetMouseButton(0) || Input.touchCount > 0;
		if (down)
		{
			tapTrigger.transform.position = Singleton<PYGameLayerController>.instance.GetLayer(PYGameLayerController.PYGameLayerType.Default).cam.ScreenToWorldPoint(touchPosition());
		}
		tapTrigger.SetActive(down);
	}

	/// <summary>
	/// Shows what is equipped: the background with its music, the player's costume and guitar, and
	/// the band members hired (the first item of a member type is no member).
	/// </summary>
	void ApplyItem(PlayerItem item)
	{
		switch (item.type)
		{
		case PlayerItemManager.PlayerItemType.Background:
			Background background = Singleton<BackgroundManager>.instance.LoadBackground(item);
			SetToLayer(background.gameObject, PYGameLayerController.PYGameLayerType.Default);
			Singleton<GameAudioController>.instance.PreloadTracksForBackground(background.musicIndex);
			break;
		case PlayerItemManager.PlayerItemType.Costume:
			player.SetCostume(item);
			break;
		case PlayerItemManager.PlayerItemType.Guitar:
			player.SetInstrument(item);
			break;
		case PlayerItemManager.PlayerItemType.Bassist:
		case PlayerItemManager.PlayerItemType.Drummer:
		case PlayerItemManager.PlayerItemType.Keyboardist:
			int index = Singleton<PlayerItemManager>.instance.GetIndexForItem(item);
			BandMember member = GetMember(item.type);
			member.gameObject.SetActive(index > 0);
			if (index > 0)
			{
				member.skinIndex = index;
			}
			break;
		}
		Singleton<GameAudioController>.instance.SyncMemberStates();
	}

	float Value(GameValueManager.GameValueType type)
	{
		return Singleton<GameValueManager>.instance.GetValue(type);
	}

	void BandDialogue()
	{
		List<BandMember> band = new List<BandMember>();
		foreach (PlayerItemManager.PlayerItemType type in new PlayerItemManager.PlayerItemType[] { PlayerItemManager.PlayerItemType.Guitar, PlayerItemManager.PlayerItemType.Bassist, PlayerItemManager.PlayerItemType.Drummer, PlayerItemManager.PlayerItemType.Keyboardist })
		{
			if (GetBandMember(type) != null)
			{
				band.Add(GetBandMember(type));
			}
		}
		Macro.RandomFromList(band).Dialogue(dialogueDuration, SpeechBubble.SpeechBubbleDirection.TopRight);
	}

	void AudienceDialogue()
	{
		Background background = Singleton<BackgroundManager>.instance.currentBackground;
		if (background != null && background.audienceList.Count > 0)
		{
			Macro.RandomFromList(background.audienceList).Dialogue(dialogueDuration, SpeechBubble.SpeechBubbleDirection.TopLeft);
		}
	}

	void UpdateBand(TapController.TapLevel level)
	{
		BandMember.CharacterState state = BandMember.CharacterState.Idle;
		if (statusBar.boostBar.isBoost || level == TapController.TapLevel.Hi)
		{
			state = BandMember.CharacterState.Boost;
		}
		else if (level == TapController.TapLevel.Lo)
		{
			state = BandMember.CharacterState.Play;
		}
		Singleton<GameAudioController>.instance.UpdateAudio(state);
	}

	BandMember GetMember(PlayerItemManager.PlayerItemType type)
	{
		switch (type)
		{
		case PlayerItemManager.PlayerItemType.Guitar:		return player;
		case PlayerItemManager.PlayerItemType.Bassist:		return bassist;
		case PlayerItemManager.PlayerItemType.Drummer:		return drummer;
		case PlayerItemManager.PlayerItemType.Keyboardist:	return keyboardist;
		default:											return null;
		}
	}

	/// <summary>
	/// The band member playing that part, or null when none is hired.
	/// </summary>
	public BandMember GetBandMember(PlayerItemManager.PlayerItemType type)
	{
		BandMember member = GetMember(type);
		if (member == null || !member.gameObject.activeInHierarchy)
		{
			return null;
		}
		return member;
	}

	/// <summary>
	/// Screen position of the finger.
	/// </summary>
	public Vector3 touchPosition()
	{
		return Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
	}

	/// <summary>
	/// Disabling touch raises the touch blocker, for the duration when one is given.
	/// </summary>
	public void SetTouch(bool enabled, bool greyOut = true, float duration = 0)
	{
		if (enabled)
		{
			touchBlocker.Hide();
		}
		else
		{
			touchBlocker.Show(duration, greyOut);
		}
	}

	/// <summary>
	/// Pauses the main game while a minigame runs.
	/// </summary>
	public void Pause(bool pause = true)
	{
		Singleton<TapController>.instance.isPaused = pause;
		Singleton<GameEventController>.instance.isPaused = pause;
		Singleton<LoginBonusManager>.instance.isPaused = pause;
		statusBar.boostBar.isPaused = pause;
		Singleton<GameAudioController>.instance.mute = pause;
	}

	/// <summary>
	/// Shows a rewarded video when one is available; watching it shows the reward pop-up, whose
	/// accept runs onWatched.
	/// </summary>
	public void ShowVideo(Action onWatched, bool showReward = true)
	{
		if (FUAdManager.Instance.isRewardedVideoAvailable())
		{
			FUAdManager.Instance.OnFUVideoAdEnded = delegate (bool watched) {
				if (!watched)
				{
					return;
				}
				if (showReward)
				{
					Singleton<PYUIController>.instance.Show<VideoRewardPopUp>().callback = onWatched;
				}
				else if (onWatched != null)
				{
					onWatched();
				}
			};
			FUAdManager.Instance.ShowRewardedVideo();
		}
		else
		{
			Singleton<PYUIController>.instance.Show<VideoNoOffersPopUp>();
		}
	}

	public void ShowUrgentNews(string text)
	{
		newsPanel.ShowNewsUrgent(text);
	}

	public void ShowUrgentNews(string format, object[] args)
	{
		newsPanel.ShowNewsUrgent(format, args);
	}
}
