/*
 * Loads tips, events and promotions from CSV files into per-type lists, building a GameEvent child
 * object for each row, and serves picks weighted by rarity. Load also gathers extra descriptions
 * per item name from a separate file and sums rarity per type before calling the base loader.
 * Random picks first drop events whose requirement is unfinished or whose bonus is active, then
 * bonuses that do not apply yet. GetRandomGameEvents then narrows the rest by the first event's
 * sign and avoids repeated icons. Each event's activate and skip callbacks are forwarded through
 * this manager's own delegates.
 */
using UnityEngine;


using System;
using System.Collections.Generic;

public class GameEventManager : ItemManager<GameEventManager, GameEvent>
{
  public enum GameEventType
  {
    GETip,
    GEEvent,
    GEPromotion
  }

  public delegate void delegateOnGameEventActivate (GameEvent ge, float multiplier);
  public delegate void delegateOnGameEventSkip (GameEvent ge);

  public delegateOnGameEventActivate OnGameEventActivate;
  public delegateOnGameEventSkip OnGameEventSkip;

  /// <summary>
  /// Maps each item name to all of its description rows from the GameEvents file. An event with an
  /// empty description is given a random one from here when it is picked.
  /// </summary>
  Dictionary<string, List<string>> descriptions = new Dictionary<string, List<string>>();
  Dictionary<GameEventType, List<GameEvent>> dictionary = new Dictionary<GameEventType, List<GameEvent>>();
  /// <summary>
  /// Per type, the events whose bonus value is below zero. CreateItemFromData creates this list
  /// together with the matching list in dictionary.
  /// </summary>
  Dictionary<GameEventType, List<GameEvent>> negativeEventDictionary = new Dictionary<GameEventType, List<GameEvent>>();
  Dictionary<GameEventType, float> dictionaryTotalRarity = new Dictionary<GameEventType, float>();

  public override void Load ()
  {
    jArrayKey = Constants.JSON_KEY_GAME_EVENT_ARRAY;

    // The tip file name carries the seasonal suffix; the event and promotion files use fixed
    // names.
    foreach (var data in Macro.ReadCSVFile("Tips" + Singleton<SeasonalController>.instance.seasonalSuffix))
    {
      CreateItemFromData(data, GameEventType.GETip);
    }

    foreach (var data in Macro.ReadCSVFile("Events"))
    {
      CreateItemFromData(data, GameEventType.GEEvent);
    }

    foreach (var data in Macro.ReadCSVFile("Promo"))
    {
      CreateItemFromData(data, GameEventType.GEPromotion);
    }

    // Rows with an empty or null item name are skipped. One item can collect several descriptions,
    // kept in row order.
    foreach (var data in Macro.ReadCSVFile("GameEvents"))
    {
      string itemName = data[Constants.CSV_KEY_ITEM];
      string description = data[Constants.CSV_KEY_DESCRIPTION];
      if (itemName != null && itemName != string.Empty)
      {
        if (!descriptions.ContainsKey(itemName))
        {
          descriptions[itemName] = new List<string>();
        }
        List<string> descriptionList = descriptions[itemName];
        descriptionList.Add(description);
      }
    }

    // dictionary[type] throws for an enum value that loaded no rows, so every type needs at least
    // one row in its file.
    foreach (GameEventType type in Macro.EnumArray<GameEventType>())
    {
      dictionaryTotalRarity[type] = Macro.GetRarityTotal<GameEvent>(dictionary[type]);
    }

    base.Load();
  }

  public float totalRarity (GameEventType type)
  {
    return dictionaryTotalRarity.ContainsKey(type) ? dictionaryTotalRarity[type] : 0;
  }

  /// <summary>
  /// index is a position in the type's list, which follows CSV row order.
  /// </summary>
  public GameEvent GetGameEvent (GameEventType type, int index)
  {
    List<GameEvent> eventList = dictionary[type];
    return eventList[index];
  }

  /// <summary>
  /// Works on a copy because the filters remove items in place; the stored per-type lists are never
  /// changed.
  /// </summary>
  public GameEvent GetRandomGameEvent (GameEventType type)
  {
    List<GameEvent> newItemlist = new List<GameEvent>();
    foreach (var item in dictionary[type])
    {
      newItemlist.Add(item);
    }

    // Filter out events that are already active
    newItemlist = RemoveActive(newItemlist);

    //	then, remove any irrelevant bonuses
    newItemlist = RemoveIrrelevant(newItemlist);

    GameEvent ge = Macro.GetRandomRarityItem<GameEvent>(newItemlist);
    GetDescription(ge);
    return ge;
  }

  /// <summary>
  /// Fills in a shared description only when the event's own CSV description is empty. Once set, it
  /// stays on the event for later picks.
  /// </summary>
  void GetDescription (GameEvent theEvent)
  {
    if (theEvent.description == string.Empty &&
        descriptions.ContainsKey(theEvent.itemName))
    {
      List<string> descriptionList = descriptions[theEvent.itemName];

      string description = Macro.RandomFromList<string>(descriptionList);

      theEvent.description = description;
    }
  }

  /// <summary>
  /// Returns up to count + 1 events: the first is g, or a random pick, and the rest are all good or
  /// all bad, whichever the first is not, each with a different icon, as long as any are left.
  /// </summary>
  public List<GameEvent> GetRandomGameEvents (GameEventType type, int count, GameEvent g = null)
  {
    List<GameEvent> newItemlist = new List<GameEvent>();
    foreach (var item in dictionary[type])
    {
      newItemlist.Add(item);
    }

    // Filter out events that are already active
    newItemlist = RemoveActive(newItemlist);

    //	then, remove any irrelevant bonuses
    newItemlist = RemoveIrrelevant(newItemlist);

    // Choose a game event.
    List<GameEvent> list = new List<GameEvent>();
    if (g != null)
    {
      list.Add(g);
    }
    else
    {
      GameEvent ge = Macro.GetRandomRarityItem<GameEvent>(newItemlist);
      GetDescription(ge);
      list.Add(ge);
    }

    // For the additional entries, we need to fetch multiple positive or negative
    // game event items from the same category.

    //	next, let's decide whether we need to remove positive or negative
    //	filtered events, depending on whether the game event is good or bad
    GameEvent ge0 = list[0];
    // An event with no bonus counts as good. A bad first event is followed only by non-negative
    // events, and a good one only by events with a negative bonus value. badEvent reads
    // isPositive, while the negative lists are built from bonus value.
    bool badEvent = ge0.bonus != null && !ge0.isPositive;
    newItemlist = badEvent ? RemoveNegative(newItemlist) : RemovePositive(newItemlist);

    // avoid events sharing the same icon
    if (newItemlist.Count > 0)
    {
      RemoveDuplicates(newItemlist, ge0.icon);
    }

    // Stops early when the filtered list runs out, so fewer than count extras can be returned.
    // Events sharing the picked icon are removed only while more than two remain, so the last
    // picks may repeat an icon.
    for (int i = 0; i < count && newItemlist.Count > 0; i ++)
    {
      // Choose a game event.
      GameEvent ge = Macro.GetRandomRarityItem<GameEvent>(newItemlist);
      GetDescription(ge);
      list.Add(ge);
      if (newItemlist.Count > 2)
      {
        RemoveDuplicates(newItemlist, ge.icon);
      }
    }

    return list;
  }

  /// <summary>
  /// Drops autotune bonuses once autotune is available and minigame bonuses while minigames are
  /// locked. All other events stay.
  /// </summary>
  List<GameEvent> RemoveIrrelevant (List<GameEvent> list)
  {
    List<GameEvent> irrelevants = new List<GameEvent>();
    foreach (GameEvent ge in list)
    {
      if (ge.bonus != null)
      {
        switch (ge.bonus.type)
        {
          case BonusManager.BonusType.BONUS_AUTOTUNE_1://fall through
          case BonusManager.BonusType.BONUS_AUTOTUNE_2://fall through
          case BonusManager.BonusType.BONUS_AUTOTUNE_3://fall through
          case BonusManager.BonusType.BONUS_AUTOTUNE_4://fall through
          case BonusManager.BonusType.BONUS_AUTOTUNE:
          {
            if (Singleton<TapController>.instance.isAutotuneAvailable)
            {
              irrelevants.Add(ge);
            }
            break;
          }
          case BonusManager.BonusType.BONUS_MG:
          {
            if (!Singleton<MGSpawnerManager>.instance.IsMinigameUnlocked)
            {
              irrelevants.Add(ge);
            }
            break;
          }
        }
      }
    }

    foreach (GameEvent ge in irrelevants)
    {
      list.Remove(ge);
    }

    return list;
  }

  /// <summary>
  /// Reads the type from the first item, so the list must not be empty. Active events are found by
  /// scanning the full stored list for that type.
  /// </summary>
  List<GameEvent> RemoveActive (List<GameEvent> list)
  {
    GameEventType type = list[0].type;
    List<GameEvent> referenceList = dictionary[type];
    List<GameEvent> actives = new List<GameEvent>();

    foreach (GameEvent ge in referenceList)
    {
      bool activeRequirement = ge.requirement != null && !ge.requirement.isComplete;
      bool activeBonus = ge.bonus != null && ge.bonus.isActive;

      if (activeRequirement || activeBonus)
      {
        actives.Add(ge);
      }
    }

    foreach (GameEvent ge in actives)
    {
      list.Remove(ge);
    }
    return list;
  }

  /// <summary>
  /// Removes every event of the list's type whose icon equals iconName, including the event that
  /// was just picked.
  /// </summary>
  List<GameEvent> RemoveDuplicates (List<GameEvent> list, string iconName)
  {
    GameEventType type = list[0].type;
    List<GameEvent> referenceList = dictionary[type];
    List<GameEvent> duplicates = new List<GameEvent>();

    foreach (GameEvent ge in referenceList)
    {
      if (ge.icon == iconName)
      {
        duplicates.Add(ge);
      }
    }

    foreach (GameEvent ge in duplicates)
    {
      list.Remove(ge);
    }

    return list;
  }

  List<GameEvent> RemoveNegative (List<GameEvent> list)
  {
    GameEventType type = list[0].type;
    List<GameEvent> negativeList = negativeEventDictionary[type];
    foreach (GameEvent ge in negativeList)
    {
      list.Remove(ge);
    }
    return list;
  }

  /// <summary>
  /// Keeps only the events found in the type's negative list and removes all others.
  /// </summary>
  List<GameEvent> RemovePositive (List<GameEvent> list)
  {
    GameEventType type = list[0].type;
    List<GameEvent> negativeList = negativeEventDictionary[type];
    List<GameEvent> removeList = new List<GameEvent>();
    foreach (GameEvent ge in list)
    {
      if (!negativeList.Contains(ge))
      {
        removeList.Add(ge);
      }
    }
    foreach (GameEvent ge in removeList)
    {
      list.Remove(ge);
    }
    return list;
  }

  /// <summary>
  /// Creates a child GameObject named after the item and fills its GameEvent from the row. The
  /// event is registered both in the per-type list and with the base class through AddItem. Bonus
  /// and requirement come from their managers; callers in this class check both for null.
  /// </summary>
  GameEvent CreateItemFromData (Dictionary<string, string> data, GameEventType type)
  {
    GameObject obj = new GameObject();
    obj.transform.parent = gameObject.transform;
    obj.name = data[Constants.CSV_KEY_ITEM];

    GameEvent ge = obj.AddComponent<GameEvent>();
    ge.type = type;
    ge.icon = data[Constants.CSV_KEY_ICON];
    ge.itemName = data[Constants.CSV_KEY_ITEM];
    ge.title = ge.itemName;
    ge.description = data[Constants.CSV_KEY_DESCRIPTION];
    ge.rarity = Macro.TryGetFloat(data, Constants.CSV_KEY_RARITY);

    ge.bonus = Singleton<BonusManager>.instance.GetBonus(data);
    ge.requirement = Singleton<RequirementManager>.instance.GetRequirement(data);

    ge.OnActivate +=
      delegate (GameEvent ge_, float multiplier)
      {
        if(OnGameEventActivate != null)
          OnGameEventActivate(ge_, multiplier);
      };

    ge.OnSkip +=
      delegate (GameEvent ge_)
      {
        if(OnGameEventSkip != null)
          OnGameEventSkip(ge_);
      };

    if (ge != null)
    {
      if (!dictionary.ContainsKey(type))
      {
        dictionary.Add(type, new List<GameEvent>());
        negativeEventDictionary.Add(type, new List<GameEvent>());
      }

      dictionary[type].Add(ge);
    }

    AddItem(ge);

    if (ge.bonus != null && ge.bonus.value < 0)
    {
      negativeEventDictionary[ge.type].Add(ge);
    }

    return ge;
  }
}
