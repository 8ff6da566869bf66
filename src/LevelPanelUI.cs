/*
 * Shows the lesson level, the tap value and the next lesson's cost, and enables the level-up
 * button only while LessonManager reports a level-up is available. Awake saves the cost label's
 * color before OnEnable and Start run, so the enabled style can be restored after the button has
 * been greyed.
 */
using UnityEngine;

public class LevelPanelUI : MonoBehaviour
{
    public UILabel          LabelLevel;
    public UILabel          LabelTapValue;

    public UILabel          LabelUpgradeCost;

    public UIButton         buttonLevelUp;

    bool                    isReady = false;
    Color                   LabelUpgradeCostColor;

    void Start()
    {
        LessonManager.instance.OnLevelUp += OnLevelUp;
        LessonManager.instance.OnLevelUpAvailableStatusChanged += OnLevelUpAvailable;

        // The argument is not read; this fills the labels while isReady is still false, so the
        // initial fill plays no level-up animation.
        OnLevelUp(0);

        isReady = true;
    }

    void Awake()
    {
        LabelUpgradeCostColor = LabelUpgradeCost.color;
    }

    void OnLevelUpAvailable (bool available)
    {
        // Enabled uses the label color saved in Awake; disabled uses the fixed color written here.
        Macro.ButtonSetEnabled(this.buttonLevelUp, available, available ? LabelUpgradeCostColor : new Color(0.07843137f, 0.1568628f, 0.2352941f));
    }

    void OnEnable()
    {
        // Refreshes the button and labels each time the panel is enabled; on first enable this
        // runs before Start has subscribed to the events.
        OnLevelUpAvailable(LessonManager.instance.levelUpAvailable);
        updateLabels();
    }

    void OnDestroy()
    {
        LessonManager.instance.OnLevelUp -= OnLevelUp;
        LessonManager.instance.OnLevelUpAvailableStatusChanged -= OnLevelUpAvailable;
    }

    void OnLevelUp(float level)
    {
        updateLabels();

        if (isReady == true)
        {
            GameController.instance.gameAnimationController.AnimateLevelUpWithSpine(this.LabelLevel.gameObject);
            GameController.instance.gameAnimationController.AnimateLevelUpWithSpine(this.LabelTapValue.gameObject);
        }
    }

    void updateLabels()
    {
        LabelLevel.text = string.Format("{0}", LessonManager.instance.lessonLevel);
        LabelTapValue.text = string.Format("{0}", Macro.PriceString(TapController.instance.tapValue));

        // At the final lesson the cost label reads MAX instead of a price.
        if(LessonManager.instance.isLessonMaxed)
        {
            LabelUpgradeCost.text = string.Format("MAX");
        }
        else
        {
            LabelUpgradeCost.text = Macro.PriceString(LessonManager.instance.lessonCost);
        }
    }
}
