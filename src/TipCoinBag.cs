/*
 * A coin bag tip that pays its bonus as cash with a coin blast, then bounces away and fades before
 * it deactivates.
 */
using System.Collections;
using UnityEngine;

public class TipCoinBag : TipObject {

	protected override void OnCollect() {
		base.OnCollect();

		// Uses the same formula as TipCoin, but here a tip event is required.
		double cash = geTip.bonus.value * Singleton<TapController>.instance.baseTapValue * (1f + Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_TIP_VALUE_PASSIVE));

		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, cash);
		Singleton<GameAnimationController>.instance.DisplayCoinBlast(cash,transform.position,"collect_coin_particle_tip");

		// Stopping by name first restarts the exit sequence rather than running two at once.
		StopCoroutine("CollectHelper");
		StartCoroutine("CollectHelper");
	}

	IEnumerator CollectHelper() {
		float dt = 0.3f;

		SingletonPersistant<PYAnimationFramework>.instance.Bounce(gameObject,dt,Vector3.one * 1.1f,Vector3.one * 0.01f);
		// The sprite fades out in half of the 0.3 s bounce, and the object deactivates once the
		// full 0.3 s has passed.
		TweenAlpha.Begin(spriteRenderer.gameObject,dt/2f,0f);

		geTip = null;

		yield return new WaitForSeconds(dt);
		gameObject.SetActive(false);
	}
}
