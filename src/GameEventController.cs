/*
 * Turns timed spawner ticks into in-game events. Initialize creates three GameEventSpawner
 * components, for tips, events and promotions, and each one's callback calls GetGameEvent with its
 * type. GetGameEvent asks GameEventManager for an event. For events and promotions it shows a
 * button in the game UI; for tips it throws an animated object (coin, coin bag, gem or holiday
 * box) onto the screen. Thrown tips share one list, which is re-sorted by height after each
 * landing to set draw order and which TipCount reads. Spawner pausing follows isEnabled through
 * UpdatePaused, and the tip spawner's interval follows the boost bar.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class GameEventController : Singleton<GameEventController>
{
  public delegate void delegateOnGameEventSpawned (GameEvent ge);
  /// <summary>
  /// Raised at the end of GetGameEvent, with null when the manager returns no event. When a tip is
  /// redrawn, only the innermost call raises it, because the outer call returns early.
  /// </summary>
  public delegateOnGameEventSpawned OnGameEventSpawned;

  /// <summary>
  /// Read by ClosestTipBox, which looks for the active box nearest the touch.
  /// </summary>
  List<TipBoxHold> tipBoxes = new List<TipBoxHold>();
  /// <summary>
  /// Holds every tip passed through ThrowTipHelper, each listed once. Its order is rewritten by
  /// UpdateTipSortingOrders, and TipCount counts from it.
  /// </summary>
  List<TipObject> tips = new List<TipObject>();

  #region Logic

  /// <summary>
  /// Adds a GameEventSpawner component to this object and appends it to spawners, so positions in
  /// spawners follow call order. An interval of -1 or 0 means the spawner never fires. When
  /// buttonType is given, it is parsed as a GameUI.ButtonType name at setup, so an unknown name
  /// throws here rather than at spawn time. Each spawn then also shows that button with expireTime
  /// and onExpire.
  /// </summary>
  GameEventSpawner AddSpawner(
    float interval = -1,
    Action onSpawn = null,
    string buttonType = null,
    float expireTime = -1,
    Action onExpire = null)
  {
    GameEventSpawner spawner = gameObject.AddComponent<GameEventSpawner>();
    spawner.interval = interval;

    if (string.IsNullOrEmpty(buttonType))
    {
      spawner.OnSpawn += delegate (GameEventSpawner s) {
        if (onSpawn != null)
        {
          onSpawn();
        }
      };
    }
    else
    {
      GameUI.ButtonType buttonType_ = (GameUI.ButtonType) Enum.Parse(typeof(GameUI.ButtonType), buttonType);
      spawner.OnSpawn += delegate (GameEventSpawner s) {
        if (onSpawn != null)
        {
          onSpawn();
        }
        Singleton<GameController>.instance.gameUI.ShowButton(buttonType_, expireTime, onExpire);
      };
    }

    spawners.Add(spawner);
    return spawner;
  }

  [SerializeField] private List<GameEventSpawner> spawners = new List<GameEventSpawner>();
  private bool isReady = false;

  /// <summary>
  /// Needs GameController's status bar to exist. The order of the three AddSpawner calls makes
  /// spawners[0] the tip spawner, which OnBoostStatusChanged depends on. isReady is set only after
  /// all three exist, and then the idle tip interval and the current pause state are applied.
  /// </summary>
  public void Initialize ()
  {
    Singleton<GameController>.instance.statusBar.boostBar.OnBoostStatusChanged += OnBoostStatusChanged;

    AddSpawner(
      Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.TIP_INTERVAL_IDLE),
      delegate (){
        GetGameEvent(GameEventManager.GameEventType.GETip);
      });

    AddSpawner(
      Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.EVENT_INTERVAL),
      delegate (){
        GetGameEvent(GameEventManager.GameEventType.GEEvent);
      });

    AddSpawner(
      Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.PROMO_INTERVAL),
      delegate (){
        GetGameEvent(GameEventManager.GameEventType.GEPromotion);
      });

    isReady = true;
    // Applies the idle tip interval. The spawner's interval setter also resets its countdown, so
    // the first tip waits a full idle interval.
    OnBoostStatusChanged(false);
    UpdatePaused();
  }

  /// <summary>
  /// Sets every spawner's isPaused to the opposite of isEnabled. It does nothing until Initialize
  /// sets isReady, and Initialize calls it at the end to catch up.
  /// </summary>
  protected override void UpdatePaused ()
  {
    if (isReady)
    {
      foreach (GameEventSpawner spawner in spawners)
      {
        spawner.isPaused = !isEnabled;
      }
    }
  }

  void OnDestroy ()
  {
    Singleton<GameController>.instance.statusBar.boostBar.OnBoostStatusChanged -= OnBoostStatusChanged;
  }

  /// <summary>
  /// Switches the tip spawner between TIP_INTERVAL while boosted and TIP_INTERVAL_IDLE otherwise.
  /// Because the setter also resets the countdown, every boost change restarts the wait for the
  /// next tip.
  /// </summary>
  void OnBoostStatusChanged (bool isBoost)
  {
    if (isReady)
    {
      spawners[0].interval = Singleton<GameValueManager>.instance.GetValue(
        isBoost ? GameValueManager.GameValueType.TIP_INTERVAL : GameValueManager.GameValueType.TIP_INTERVAL_IDLE);
    }
  }

  #endregion

  #region Support

  /// <summary>
  /// An amount of exactly 1 throws one coin with three bounces and an auto-collect delay. Any other
  /// amount starts a coroutine that calls back here once per coin. For example, amount 4 gives four
  /// single-coin throws spaced 0 to 0.1 seconds apart.
  /// </summary>
  void ThrowTipCoin (float amount)
  {
    TipObject anim = null;
    if (amount == 1)
    {
      anim = Macro.InstantiatePrefab("Animation/Game/TipCoin",
          Singleton<PYGameLayerController>.instance.GetLayer(PYGameLayerController.PYGameLayerType.Default).gameObject).GetComponent<TipCoin>();

      anim.autoCollectTime = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.TIP_AUTOCOLLECT_DELAY);
      ThrowTipHelper(anim, "event_coin_flipping_3", 3);
    }
    else
    {
      StartCoroutine(ThrowTipCoinHelper(amount));
    }
  }

  IEnumerator ThrowTipCoinHelper (float amount)
  {
    for (int i = 0; i < amount; i ++)
    {
      ThrowTipCoin(1);
      yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.1f));
    }
    yield break;
  }

  /// <summary>
  /// Picks a random start widget and a random end widget, then a random point in each: the widget's
  /// position plus up to half its width and height either way, measured between world corners 0 and
  /// 2. For example, a widget 200 wide at x 50 gives an x between -50 and 150. The tip is placed at
  /// the start and leaps to the end, and sorting orders are refreshed when the leap finishes.
  /// </summary>
  void ThrowTipHelper (TipObject anim, string bounceSoundName = null, int bounces = 2)
  {
    UIWidget startArea = Macro.RandomFromList(Singleton<GameController>.instance.tipStartAreas);
    UIWidget endArea = Macro.RandomFromList(Singleton<GameController>.instance.tipEndAreas);

    Vector3 start = Vector3.zero;
    Vector3 end = Vector3.zero;

    UIWidget widget = startArea;
    Vector3[] corners = widget.worldCorners;
    Vector3 startAreaPosition = widget.transform.position;
    float width = Mathf.Abs(corners[0].x - corners[2].x);
    float height = Mathf.Abs(corners[0].y - corners[2].y);
    start = new Vector3(
      startAreaPosition.x + UnityEngine.Random.Range(-width/2, width/2),
      startAreaPosition.y + UnityEngine.Random.Range(-height/2, height/2),
      0);

    widget = endArea;
    corners = widget.worldCorners;
    Vector3 endAreaPosition = widget.transform.position;
    width = Mathf.Abs(corners[0].x - corners[2].x);
    height = Mathf.Abs(corners[0].y - corners[2].y);
    end = new Vector3(
      endAreaPosition.x + UnityEngine.Random.Range(-width/2, width/2),
      endAreaPosition.y + UnityEngine.Random.Range(-height/2, height/2),
      0);

    if (!tips.Contains(anim))
    {
      tips.Add(anim);
    }

    anim.transform.localPosition = Macro.WorldToLocalPosition(anim.gameObject, start);

    var leap = SingletonPersistant<PYAnimationFramework>.instance.Leap(
      anim.gameObject,
      0.5f,
      Macro.WorldToLocalPosition(anim.gameObject, end),
      300,
      bounces,
      0.1f,
      delegate {
        if (bounceSoundName != null)
        {
          Singleton<PYAudioController>.instance.GetSoundEffect(bounceSoundName).Play();
        }
      });

    leap.onFinish += delegate {
      UpdateTipSortingOrders();
    };
  }

  /// <summary>
  /// Only GETip events with a bonus produce a thrown object. If the bonus is missing or its type is
  /// not handled below, anim stays null and nothing appears. autoCollect carries GetGameEvent's
  /// expire flag.
  /// </summary>
  void ThrowTip (GameEvent ge, bool autoCollect = true)
  {
    if (ge.type == GameEventManager.GameEventType.GETip)
    {
      TipObject anim = null;
      string bounceSoundName = null;
      int bounces = 1;
      if (ge.bonus != null)
      {
        switch (ge.bonus.type)
        {
        case BonusManager.BonusType.BONUS_TAP_CASH:
        {
          // A cash bonus above 5 becomes one coin bag. A value of 5 or less is thrown as that many
          // separate coins, which skip the geTip and autoCollect setup below; a value of 3, for
          // instance, throws three coins.
          if (ge.bonus.value > 5)
          {
            anim = Macro.InstantiatePrefab("Animation/Game/TipCoinBag",
              Singleton<PYGameLayerController>.instance.GetLayer(PYGameLayerController.PYGameLayerType.Default).gameObject).GetComponent<TipCoinBag>();
            bounceSoundName = "coin_bag_appearing_sound";
          }
          else
          {
            ThrowTipCoin(ge.bonus.value);
            return;
          }
          break;
        }

        case BonusManager.BonusType.BONUS_PREMIUM:
        {
          anim = Macro.InstantiatePrefab("Animation/Game/TipGem",
            Singleton<PYGameLayerController>.instance.GetLayer(PYGameLayerController.PYGameLayerType.Default).gameObject).GetComponent<TipGem>();
          bounceSoundName = "diamond_appearing_sound";
          break;
        }

        case BonusManager.BonusType.BONUS_XMAS_1:
        case BonusManager.BonusType.BONUS_XMAS_2:
        case BonusManager.BonusType.BONUS_XMAS_3:
        case BonusManager.BonusType.BONUS_XMAS_4:
        {
          TipBoxHold tipBox =
            Macro.InstantiatePrefab("Animation/Game/TipBoxHold",
            Singleton<PYGameLayerController>.instance.GetLayer(PYGameLayerController.PYGameLayerType.Default).gameObject).GetComponent<TipBoxHold>();
          anim = tipBox;
          bounceSoundName = "box_appearing_sound";

          // Runs when the box is opened and uses the captured event's bonus value. Currency is
          // granted only if CurrencyManager maps the bonus type to a currency, while the particle
          // and the sound play either way.
          tipBox.SetOnOpen(delegate () {
              Singleton<GameAnimationController>.instance.DisplayParticleAtWorldPosition("open_box_particle_xmas", tipBox.transform.position);

              CurrencyManager.CurrencyType ct;
              if (Singleton<CurrencyManager>.instance.GetCurrencyType(ge.bonus.type, out ct))
              {
                Singleton<CurrencyManager>.instance.GainCurrency(
                    ct,
                    ge.bonus.value,
                    Singleton<GameAnimationController>.instance.DisplayXmasCurrencyAnimation(ct, ge.bonus.value, tipBox.transform.position));
              }

              Singleton<PYAudioController>.instance.GetSoundEffect("xmas_item_received").Play();
            });
          break;
        }
        }
      }

      if (anim != null)
      {
        anim.geTip = ge;
        anim.autoCollectEnabled = autoCollect;
        ThrowTipHelper(anim, bounceSoundName, bounces);
      }
    }
  }

  /// <summary>
  /// Returns the active box nearest the current touch, comparing distances in local coordinates, or
  /// null when no box is active.
  /// </summary>
  TipBoxHold ClosestTipBox ()
  {
    Vector3 p = Singleton<GameController>.instance.touchPosition();

    TipBoxHold closestTipBox = null;
    float closestDistance = float.MaxValue;

    foreach (TipBoxHold c1 in tipBoxes)
    {
      if (c1.gameObject.activeSelf)
      {
        Vector3 touchPosition = Macro.ScreenToLocalPosition(c1.gameObject, p);
        float distance = Vector3.Distance(touchPosition, c1.transform.localPosition);
        if (distance < closestDistance)
        {
          closestDistance = distance;
          closestTipBox = c1;
        }
      }
    }

    return closestTipBox;
  }

  void UpdateTipSortingOrders ()
  {
    // Sorts from highest to lowest world y, then assigns orders in steps of three. For example,
    // tips at y 5, 2 and -1 get orders 3, 6 and 9.
    tips.Sort((TipObject c1, TipObject c2) => {return c2.transform.position.y.CompareTo(c1.transform.position.y);});
    for (int i = 0; i < tips.Count; i ++)
    {
      TipObject c1 = tips[i];
      c1.sortingOrder = (i+1)*3;
    }
  }

  #endregion

  #region Getters

  /// <summary>
  /// Counts tips that are not yet collected and whose objects are still active. Collected or hidden
  /// tips stay in tips but are not counted.
  /// </summary>
  public int TipCount
  {
    get
    {
      int count = 0;
      foreach (TipObject c1 in tips)
      {
        if (!c1.isCollected && c1.gameObject.activeSelf)
          count ++;
      }
      return count;
    }
  }

  /// <summary>
  /// An index below 0 draws a random event of the type; otherwise the event at that index in the
  /// manager's list is used. When expire is false, buttons get -1 as their expire time and tips
  /// have auto-collect turned off. Events and promotions are stored on the game UI before their
  /// button is shown.
  /// </summary>
  public void GetGameEvent (GameEventManager.GameEventType type, int index = -1, bool expire = true)
  {
    GameEvent ge = index < 0 ?
      Singleton<GameEventManager>.instance.GetRandomGameEvent(type) :
      Singleton<GameEventManager>.instance.GetGameEvent(type, index);

    if (ge != null)
    {
      float expireDelay = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.EVENT_EXPIRE_DELAY);
      GameUI gameUI = Singleton<GameController>.instance.gameUI;
      switch (type)
      {
      case GameEventManager.GameEventType.GEEvent:
      {
        gameUI.geEvent = ge;
        gameUI.ShowButton(GameUI.ButtonType.B_EVENT, expire ? expireDelay : -1);
        break;
      }

      case GameEventManager.GameEventType.GEPromotion:
      {
        gameUI.gePromo = ge;
        gameUI.ShowButton(GameUI.ButtonType.B_PROMO, expire ? expireDelay : -1);
        break;
      }

      case GameEventManager.GameEventType.GETip:
      {
        if (
          Singleton<BonusManager>.instance.IsValidBonus(ge.bonus)
        ){
          ThrowTip(ge, expire);
        }
        else
        {
          // A tip whose bonus is not valid right now is redrawn at random, recursively, until a
          // valid one comes up, so this only ends once such a tip is drawn.
          GetGameEvent(type, -1, expire);
          return;
        }
        break;
      }
      }
    }

    if (OnGameEventSpawned != null)
    {
      OnGameEventSpawned(ge);
    }
  }

  #endregion
}
