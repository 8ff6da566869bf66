/*
 * Base for collectible tips. A tip is collected once, either when the tap trigger enters it or
 * after autoCollectTime active seconds, if that time is positive and auto-collect is on. Collect
 * blocks repeats and calls the virtual OnCollect, which notifies the tap controller before
 * subclasses pay out. OnEnable and Reset restore the sprite's scale, alpha and countdown so pooled
 * objects can be reused. Animate flies the tip along a spline and fades it for the last dt
 * seconds, then runs its callback and deactivates it.
 */
using System.Collections;
using UnityEngine;

public class TipObject : MISARENAnimation
{
	public bool isCollected = false;
	private float _autoCollectTime = -1f;
    public bool autoCollectEnabled = true;

	public GameObject sprite;
	public SpriteRenderer spriteRenderer;
	public GameEvent geTip;

	public float autoCollectTime {
		get { return _autoCollectTime; }
		// Setting this also restarts the countdown; the default of -1 turns auto-collect off.
		set { activeDuration = _autoCollectTime = value; }
	}

	private int _sortingOrder = 0;
	public int sortingOrder {
		get { return _sortingOrder; }
		set { 
			// Values set while the object is inactive are dropped, not kept for later.
			if (gameObject.activeSelf) {
				_sortingOrder = value;
				updateSortingOrder();
			}
		}
	}
	protected virtual void updateSortingOrder() {
		if (spriteRenderer != null) {
			spriteRenderer.sortingOrder = _sortingOrder;
		}
	}

	private Vector3 defaultScale = Vector3.one;
	private float activeDuration = -1f;

	public void Animate(float dt,Vector3 endPosition, System.Action onFinish) {
		StartCoroutine(animateHelper(dt,endPosition,onFinish));
	}

	IEnumerator animateHelper(float dt, Vector3 endPosition, System.Action onFinish) {

		AnimateShow (dt);
		float dtSpline = AnimateSpline(endPosition);

		// The hide starts dt before the spline ends. For example, a 1000-unit move takes 0.5 s, so
		// with a dt of 0.2 the hide begins at 0.3 s. If dtSpline is shorter than dt, there is no
		// real wait.
		yield return new WaitForSeconds(dtSpline - dt);
		AnimateHide(dt);

		yield return new WaitForSeconds(dt);


		if (onFinish != null) {
			onFinish();
		}

		Reset();
		gameObject.SetActive(false);
	}

	protected virtual void OnEnable() {
		// The scale is captured on every enable, so a scale changed while the object was disabled
		// becomes the new default.
		defaultScale = sprite.transform.localScale;
		Reset();
	}

	void Update() {
		if (autoCollectTime > 0 && autoCollectEnabled) {
			// activeDuration counts down on its own, and Reset copies autoCollectTime back into
			// it.
			activeDuration -= Time.deltaTime;
			if (activeDuration < 0f) {
				Collect();
			}
		}
	}

	public void Collect() {
		// isCollected stays true until Reset, so neither the trigger nor the timer can pay out
		// twice.
		if (!isCollected) {
			isCollected = true;
			OnCollect();
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag(Singleton<GameController>.instance.tapTrigger.tag)) {
			TriggerEnter();
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.CompareTag(Singleton<GameController>.instance.tapTrigger.tag)) {
			TriggerExit();
		}
	}

	public virtual void TriggerEnter() {
		Collect();
    }

    public virtual void TriggerExit()
    {
    }

	protected virtual void OnCollect() {
		if (Singleton<TapController>.instance.OnTipOpened != null) {
			Singleton<TapController>.instance.OnTipOpened();
		}
	}

	protected virtual void Reset() {
		sprite.transform.localScale = defaultScale;
		isCollected = false;
		activeDuration = autoCollectTime;
		if (spriteRenderer != null) {
			TweenAlpha.Begin(spriteRenderer.gameObject,0f,1f);
		}
	}

	protected virtual float AnimateSpline(Vector3 endPosition) {
		// The flight takes one second for every 2000 units of distance.
		float dtSpline = Vector3.Distance(endPosition,transform.localPosition) / 2000f;
		SingletonPersistant<PYAnimationFramework>.instance.MoveSplineLocal(gameObject,dtSpline,1,Random.Range(0.5f,1f),endPosition);

		TweenScale.Begin(sprite.gameObject,dtSpline,Vector3.one).method = UITweener.Method.EaseInOut;
		return dtSpline;
	}

	protected virtual void AnimateHide(float dt) {
		TweenAlpha.Begin(sprite.gameObject,dt,0f).method = UITweener.Method.EaseInOut;
	}

	protected virtual void AnimateShow(float dt) {
	}
}
