/// <summary>
/// Collecting adds the tip event's bonus value as premium currency and plays the premium tip
/// animation.
/// </summary>
public class TipGem : TipObject {
	protected override void OnCollect() {
		base.OnCollect();

		float value = geTip.bonus.value;
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.PREMIUM, value, Singleton<GameAnimationController>.instance.DisplayTipPremiumAnimation(value, this));
	}
}
