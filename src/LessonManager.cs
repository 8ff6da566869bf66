/*
 * Tracks the player's lesson level against a table read from the "Lessons" CSV, where each row
 * holds a cost and a tap value. Setting lessonLevel clamps it to the table and refreshes
 * lessonCost and baseTapValue from that row. Upgrade spends cash on lessonCost and advances the
 * level. A cash-change listener keeps levelUpAvailable current and raises its event only when the
 * answer flips. Only the level is saved and restored.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LessonManager : Manager<LessonManager> {

    public delegate void delegateOnLevelUpAvailable( bool available );
    public delegateOnLevelUpAvailable OnLevelUpAvailableStatusChanged;

    private bool _levelUpAvailable;
    public bool levelUpAvailable
    {
        get { return _levelUpAvailable; }
        // Listeners are told only when availability actually flips, not on every cash change.
        private set {
            if (_levelUpAvailable != value) 
            {
                _levelUpAvailable = value;
                if( OnLevelUpAvailableStatusChanged != null )
                {
                    OnLevelUpAvailableStatusChanged(_levelUpAvailable);
                }
            }
        }
    }

	public delegate void delegateOnLevelUp( float level );
    public delegateOnLevelUp OnLevelUp;

    private struct LessonData
    {
        public float level;
        public Double cost;
        public Double tapValue;
    }

    // Loaded in from csv
    // No need to persist
    private LessonData[] lessonList;
    
    public double baseTapValue;
	
    private Double _lessonCost;
	public Double lessonCost { 
		// The stored cost is scaled by one plus the level-discount passive. For example, a stored
		// 100 with a passive of -0.2 gives 80.
		get { return _lessonCost * (1 + BonusManager.instance.GetPassiveValue(BonusManager.BonusType.BONUS_LEVEL_DISCOUNT_PASSIVE)); } 
		set { _lessonCost = value; }
	}
    [SerializeField]
    private float _lessonLevel;
    
    /// <summary>
    /// Levels are 1-based, so with 10 rows, level 10 already counts as maxed and Upgrade refuses to
    /// go further.
    /// </summary>
    public bool isLessonMaxed { get { return _lessonLevel >= lessonList.Length; } }

    public float lessonLevel {
        get { return _lessonLevel; }
        set { _lessonLevel = value; onLessonLevelChanged(); }
    }
    public int lessonLevelMax {
        get { return lessonList.Length; }
    }
    private void onLessonLevelChanged() {
        if (lessonList == null ) {
            print ("Tried to load lessons with uninitialised list");
            return;
        }

        // Clamps to 1 through the row count and then uses row level minus 1. A level of 2.7
        // truncates to 2 and reads row index 1.
        _lessonLevel = Mathf.Clamp(_lessonLevel, 1, lessonList.Length);
        lessonCost = lessonList [(int)_lessonLevel - 1].cost;
        baseTapValue = lessonList [(int)_lessonLevel - 1].tapValue;
	}

	/// <summary>
	/// The level argument is 1-based, matching the row lookup in onLessonLevelChanged.
	/// </summary>
	public double baseTapValueForLevel( int level ) {
		return lessonList [level - 1].tapValue;
	}

    public override void Load()
    {
        Dictionary<string, string>[] csv = Macro.ReadCSVFile( "Lessons" );
        // Rows are used by their position in the file; the parsed level column is stored but never
        // used for lookup.
        lessonList = new LessonData[csv.Length];
        for( int i = 0; i < csv.Length; i++ )
        {
            Dictionary<string, string> csvRow = csv[i];

            LessonData currentLevel = new LessonData();
            float.TryParse(csvRow[Constants.CSV_KEY_ITEM], out currentLevel.level );

            Double.TryParse(csvRow[Constants.CSV_KEY_UPGRADE_COST], out currentLevel.cost );
            Double.TryParse(csvRow[Constants.CSV_KEY_VALUE], out currentLevel.tapValue);

            // Round the tap value up to the nearest integer
            currentLevel.tapValue = Math.Ceiling(currentLevel.tapValue);

            lessonList[i] = currentLevel;
        }

        // Goes through the setter, so cost and tap value are filled from the first row only after
        // lessonList exists.
        lessonLevel = 1;

        // Only cash changes recompute availability: enough cash for the discounted cost and not
        // yet maxed.
        CurrencyManager.instance.OnCurrencyChanged += (CurrencyManager.CurrencyType t, double v) => {
            if (t == CurrencyManager.CurrencyType.CASH) 
            {
                levelUpAvailable = CurrencyManager.instance.cash >= lessonCost && !isLessonMaxed;
            }
        };
		
        base.Load();
    }
    
    public override void Save() 
    {
        ESHelper.SaveValue( Constants.JSON_KEY_LESSON_LEVEL, lessonLevel.ToString() );
    }
    
    public override void Restore()
    {
        float level = 0;
        // A missing or unparsable saved level leaves 0, which the setter clamps to 1.
        float.TryParse( ESHelper.ReadValue( Constants.JSON_KEY_LESSON_LEVEL ), out level );
        lessonLevel = level;
    }
    
    public override void Reset()
    {
        // Removes only the saved level; the in-memory level is left as it is.
        ESHelper.DeleteValue( Constants.JSON_KEY_LESSON_LEVEL );
    }

    public void Upgrade() {
        
        if (isLessonMaxed)
        {
            print("Lesson level is already maxed!");
            return;
        }

        // Spend cash
        if ( CurrencyManager.instance.SpendCurrency(CurrencyManager.CurrencyType.CASH, lessonCost) )
        {
            lessonLevel++;
            if (OnLevelUp != null) {
                OnLevelUp(lessonLevel);
            }
        }
    }
}
