/// <summary>
/// Collecting pays cash equal to the tip bonus (or 1 with no tip event) times the base tap value
/// times one plus the passive tip bonus; for example, 2 × 10 × 1.5 = 30.
/// </summary>
public class TipCoin : TipObject {

	protected override void OnCollect() {
		base.OnCollect();

		double value = (geTip != null ? geTip.bonus.value : 1f) * Singleton<TapController>.instance.baseTapValue * (1f + Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_TIP_VALUE_PASSIVE));
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, value, Singleton<GameAnimationController>.instance.DisplayTipCoinAnimation(value, this));
	}
}
