using UnityEngine;

public class TipAnimation : SpineObject
{
    bool isUnwrapped;
    bool isReady;

    public GameObject particle;
    
    private GameEvent _gameEvent;
    public GameEvent gameEvent
    {
        set
        {
            _gameEvent = value;
            Unwrap();
        }
        get
        {
            return _gameEvent;
        }
    }

    // ============================================================================
    // Event Handlers
    // ============================================================================

    protected override void Start()
    {
        base.Start ();

        spine.skeletonAnimation.state.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount) {

            if(isUnwrapped)
            {
                Open();

                Singleton<UIController>.instance.Hide(gameObject);
                Destroy(gameObject);
            }
        };

        isReady = true;

        if(particle == null)
        {
            particle = Singleton<GameController>.instance.gameAnimationController.DisplayParticleAtWorldPosition("open_box_particle", transform.position);
        }

        particle.SetActive(true);

        Unwrap();
    }

    private void Open()
    {
        if(gameEvent != null)
        {
            Collectable c = null;
            if((c = Singleton<CollectableManager>.instance.GetItem(gameEvent.itemName)) != null)
            {
                if(!c.isUnlocked)
                {
                #if UNITY_IOS
                    MISARENFlurryManager.Instance.LogTipEvent("Collectable");
                #elif UNITY_ANDROID
                    MISARENFlurryManager.Instance.LogTipEvent("Collectable");
                #endif
                    c.Unlock();
                }
                else
                {
                #if UNITY_IOS
                    MISARENFlurryManager.Instance.LogTipEvent("Collectable Duplicate");
                #elif UNITY_ANDROID
                    MISARENFlurryManager.Instance.LogTipEvent("Collectable Duplicate");
                #endif
                    // Gained a repeat collectable
                    double amt = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.COLLECTABLE_REPEAT_BONUS) * Singleton<TapController>.instance.tapValue;
                    Singleton<CurrencyManager>.instance.GainCash(amt, Singleton<GameController>.instance.gameAnimationController.DisplayCoinBlast(amt, gameObject.transform.position));
                }

                gameEvent.Skip();
            }
            else
            {
            #if UNITY_IOS
                MISARENFlurryManager.Instance.LogTipEvent(gameEvent.bonus.type.ToString());
            #elif UNITY_ANDROID
                MISARENFlurryManager.Instance.LogTipEvent(gameEvent.bonus.type.ToString());
            #endif
                GETipUI p = Singleton<MenuNotificationManager>.instance.ShowPopUp(MenuNotificationManager.PopUpType.Tip).GetComponent<GETipUI>();
                p.gameEvent = gameEvent;
            }
        }

        if(Singleton<TapController>.instance.OnTipOpened != null)
        {
            Singleton<TapController>.instance.OnTipOpened();
        }
    }

    private void Unwrap()
    {
        if(isReady && !isUnwrapped && gameEvent != null)
        {
            Singleton<PYAudioController>.instance.GetSoundEffect("box_opening_sound").Play();

            isUnwrapped = true;

            spine.skeletonAnimation.state.ClearTracks();
            spine.RunAnimation("animation");
        }
    }
}
