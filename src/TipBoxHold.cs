/*
 * A tip box the player opens by holding over it. Its wrap animation is created lazily. The box
 * unwraps while the tap trigger is inside, unless unwrapping is disabled, and rewraps on exit or
 * whenever no hold is active. When the animation reports it has opened, the box is collected and
 * the animation destroyed, and any registered opened callback runs before the box hides.
 */
using UnityEngine;

public class TipBoxHold : TipObject
{
	public TipBoxAnimation anim;
	public Transform container;
    public bool isUnwrapDisabled = false;

    public delegate void delegateOnTipBoxOpened();
    private delegateOnTipBoxOpened OnTipBoxOpened;

    protected override void OnEnable() {
		initAnimation();
		base.OnEnable();
	}

	void initAnimation() {
		if (anim == null) {
			// The animation is made only once, and the seasonal suffix picks the prefab variant.
			// updateSortingOrder also calls this method so anim exists before its order is set.
			anim = Macro.InstantiatePrefab("Animation/Game/TipBoxAnimation" + Singleton<SeasonalController>.instance.seasonalSuffix, container.gameObject).GetComponent<TipBoxAnimation>();
			anim.OnOpen += (tipAnim) => {
				Collect();
				Destroy(anim.gameObject);
			};
			anim.OnWrapStateChanged += (state) => {
				switch (state) {
				case TipBoxAnimation.WrapState.Unwrapped:
					// The box scales to 2x while unwrapped and back to 1x in every other state.
					TweenScale.Begin(gameObject,0.1f,Vector3.one * 2f).method = UITweener.Method.EaseInOut;
					break;
				default:
					TweenScale.Begin(gameObject,0.1f,Vector3.one * 1f).method = UITweener.Method.EaseInOut;
					break;
				}
			};
			anim.Wrap();
		}
	}

    public void SetOnOpen(delegateOnTipBoxOpened OnTipBoxOpened)
    {
        this.OnTipBoxOpened = OnTipBoxOpened;
    }

	protected override void OnCollect() {
		base.OnCollect();
        if (OnTipBoxOpened != null)
        {
            OnTipBoxOpened();
        }
        gameObject.SetActive(false);
	}

	protected override void updateSortingOrder() {
		initAnimation();
		anim.sortingOrder = sortingOrder;
	}

    void Update()
    {
		if (anim != null) { 
			// Wrap is called on every frame with no active hold, not only at the moment the hold
			// is released.
			if (!Singleton<TapController>.instance.isHolding) {
				anim.Wrap();
			}
		}
    }

	public override void TriggerEnter ()
	{
        if (!isUnwrapDisabled)
        {
            anim.Unwrap();
        }
	}

	public override void TriggerExit ()
	{
		anim.Wrap();
	}
}
