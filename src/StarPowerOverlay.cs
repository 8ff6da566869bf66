/*
 * Shows the current star power task. The starPower setter fills the description, reward, icon and
 * title, and shows the collect button only once the requirement is complete. Start subscribes to
 * StarPowerManager's completion event and loads the manager's current task, and OnDestroy
 * unsubscribes. Complete asks the manager to finish the current task, displays whichever task the
 * manager then reports as current, and bounces the content.
 */
using UnityEngine;

public class StarPowerOverlay : MISARENOverlay 
{
    [SerializeField]
    private StarPower _starPower;

    public GameObject content;
    public UILabel labelTaskTitle;
    public UILabel labelTaskDescription;
    public UILabel labelTaskReward;
    public UISprite icon;

    public UIButton buttonCollect;

    public StarPower starPower
    {
        get
        {
            return _starPower;
        }
        set
        {
            _starPower = value;
            updateStarPower();
        }
    }

    private void updateStarPower()
    {
        if(starPower != null)
        {
            labelTaskDescription.text = starPower.requirement.description;
            // When there is no bonus, the reward label is blanked rather than left showing the
            // previous task's reward.
            labelTaskReward.text = starPower.bonus != null ? string.Format("{0}: {1}", Singleton<LocalizationManager>.instance.GetLocalization("REWARD"), starPower.bonus.description) : string.Empty;

            icon.spriteName = starPower.icon;
            icon.MakePixelPerfect();

            bool complete = starPower.requirement.isComplete;

            // These are localization keys, shown as their text.
            labelTaskTitle.text = Singleton<LocalizationManager>.instance.GetLocalization(complete ? "COMPLETED" : "CURRENT_GOAL");

            buttonCollect.gameObject.SetActive(complete);
        }
    }

    /// <summary>
    /// If no task is set yet, updateStarPower does nothing and the labels keep their previous
    /// contents.
    /// </summary>
    private void OnEnable()
    {
        updateStarPower();
    }

    private void OnDestroy()
    {
        Singleton<StarPowerManager>.instance.OnStarPowerComplete -= OnStarPowerComplete;
    }

    private void OnStarPowerComplete(StarPower sp)
    {
        // Tasks are matched by itemName, so a different instance describing the same task still
        // triggers a refresh.
        if(starPower.itemName == sp.itemName)
        {
            updateStarPower();
        }
    }

    public override void Start ()
    {
        base.Start ();

        Singleton<StarPowerManager>.instance.OnStarPowerComplete += OnStarPowerComplete;

        starPower = Singleton<StarPowerManager>.instance.currentStarPowerTask;

    }

    public void Complete()
    {
        Singleton<StarPowerManager>.instance.CompleteCurrentStarPowerTask();

        starPower = Singleton<StarPowerManager>.instance.currentStarPowerTask;

        // Bounce
        SingletonPersistant<PYAnimationFramework>.instance.Bounce(content, 0.3f, Vector3.one * 1.3f, Vector3.one * 1f, 3);
    }
}
