/*
 * Shows the final minigame score and the reward it earned, then hands out that reward's bonuses.
 * UpdateData fills the labels and starts ShowReward. ShowReward reveals the reward icon, grants
 * VIP passes one at a time and activates the other extra bonuses; only when it finishes does
 * isReady let the buttons close the popup. Back activates the reward's main bonus unless it is a
 * VIP pass. A currency listener, added in OnPreload and removed in OnDestroy, refreshes and blinks
 * the VIP pass label on every VIP pass change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MinigameResultPopUp : MinigameBasePopUp
{

    public UILabel labelScore;
    public UILabel labelVIPPass;
    public UISprite sprite;

    float vipPasses;

    bool isReady;

    public GameObject spriteVIPPass;

    public GameObject t_buttons_tutorial;
    public GameObject t_buttons;

    public override void OnPreload ()
    {
        base.OnPreload ();

        Singleton<CurrencyManager>.instance.OnCurrencyChanged += OnCurrencyChanged;
    }

    /// <summary>
    /// Unsubscribes so the singleton stops calling into a destroyed popup.
    /// </summary>
    void OnDestroy(){
        Singleton<CurrencyManager>.instance.OnCurrencyChanged -= OnCurrencyChanged;
    }

    void OnCurrencyChanged(CurrencyManager.CurrencyType type, double difference){
        if(type == CurrencyManager.CurrencyType.VIPPASS){
            labelVIPPass.text = Macro.PriceString(Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.VIPPASS),0);
            // A brief scale-up and green tint on each change, so every pass granted by ShowReward
            // flashes the label.
            SingletonPersistant<PYAnimationFramework>.instance.Blink(labelVIPPass.gameObject, .2f, Vector3.one * 1.1f, new Color(30f/255f, 1f, 180f/255f), Color.white);
        }
    }

    protected override void UpdateData(){
        base.UpdateData ();

        vipPasses = (float)Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.VIPPASS);

        labelScore.text = Singleton<MGController>.instance.minigame.score.ToString ("F0") + "pt";
        labelVIPPass.text = Macro.PriceString(vipPasses,0);

        // Cleared so that no previous reward icon shows during ShowReward's first delay.
        sprite.spriteName = null;
        if (Singleton<MGController>.instance.minigameReward != null && Singleton<MGController>.instance.minigameReward.bonus != null) {
            labelDescription.GetComponent<PYLabel>().SetText(Singleton<MGController>.instance.minigameReward.bonus.description);
        } else {
            labelDescription.text = string.Empty;
        }

        StartCoroutine ("ShowReward");
    }


    public override void OnShow(){
        // Cleared before base.OnShow so the buttons stay inert until ShowReward sets it again.
        isReady = false;
        base.OnShow();

        UpdateTutorial();
    }

    /// <summary>
    /// The first showing sets TUTORIAL_VIP to 1 and shows the tutorial buttons; every later showing
    /// shows the normal buttons.
    /// </summary>
    void UpdateTutorial(){
        bool vipLoungeRead = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.TUTORIAL_VIP) > 0;
        if(!vipLoungeRead){
            Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.TUTORIAL_VIP, 1);
        }
        t_buttons_tutorial.SetActive(!vipLoungeRead);
        t_buttons.SetActive(vipLoungeRead);
    }

    IEnumerator ShowReward(){
        yield return new WaitForSeconds(.3f);
        MGReward reward = Singleton<MGController>.instance.minigameReward;
        if(reward!=null){
            sprite.spriteName = reward.icon + "_on";
            sprite.MakePixelPerfect();
            SingletonPersistant<PYAnimationFramework>.instance.Bounce(sprite.gameObject, .3f, Vector3.one * 1.5f, Vector3.one, 1);
            yield return new WaitForSeconds(.6f);
            foreach(Bonus bonus in reward.bonuses){
                if(bonus.type == BonusManager.BonusType.BONUS_VIP_PASS){
                    // Grants one pass per step, 0.3 s apart, each with its own animation from the
                    // reward icon; a value of 3 takes about 0.9 s.
                    for(int i=0;i<bonus.value;i++){
                        int amount = 1;
                        Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.VIPPASS, amount,
                                                                         Singleton<GameAnimationController>.instance.DisplayVIPPassAnimation(amount, sprite.gameObject.transform.position));
                        yield return new WaitForSeconds(.3f);
                    }
                } else if (bonus != reward.bonus) {
                    // Further non-VIP bonuses are activated directly; Back activates the main one.
                    bonus.Activate(1, 1, false);
                }
            }
        }
        isReady = true;
    }

    /// <summary>
    /// Okay, VIPLounge and VIPLoungeTutorial do nothing until ShowReward has finished.
    /// </summary>
    public void Okay(){
        if(isReady){
            Back();
        }
    }

    public void VIPLounge(){
        if(isReady){
            // Back activates the main bonus before the next screen opens.
            Back();
            Singleton<PYUIController>.instance.Show<VipLoungeOverlay>();
        }

    }
    public void VIPLoungeTutorial(){
        if(isReady){
            Back();
            Singleton<PYUIController>.instance.Show<VipLoungeTutorialPopUp>();
        }
    }

    public override void Back(){
        MGReward reward = Singleton<MGController>.instance.minigameReward;
        // A main bonus of the VIP pass type is not activated here; VIP passes are paid out as
        // currency in ShowReward.
        if(reward!=null && reward.bonus!=null && reward.bonus.type!=BonusManager.BonusType.BONUS_VIP_PASS){
            reward.bonus.Activate(1, 1, false);
        }
        base.Back();
    }
}
