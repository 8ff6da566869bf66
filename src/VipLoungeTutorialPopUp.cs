using UnityEngine;

/// <summary>
/// Explains the VIP lounge after the first minigame and hands out the starting VIP passes, then
/// opens the lounge.
/// </summary>
public class VipLoungeTutorialPopUp : MISARENPopUp
{
	public UILabel labelDescription;
	public UILabel labelAmount;
	public UISprite spriteVIPPass;

	private float reward;

	public override void OnShow() {
		base.OnShow();

		reward = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.VIP_TUTORIAL_REWARD);
		labelDescription.GetComponent<PYLabel>().SetText("VIP_LOUNGE_TUTORIAL");
		labelAmount.text = "+" + Macro.PriceString(reward, 0);
	}

	public void Okay() {
		// A second tap while the pop-up closes grants nothing more.
		if (!isShown) {
			return;
		}
		Back();
		// The lounge is shown first, so the passes fly to its counter.
		Singleton<PYUIController>.instance.Show<VipLoungeOverlay>();
		if (reward > 0) {
			Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.VIPPASS, reward,
				Singleton<GameAnimationController>.instance.DisplayVIPPassAnimation(reward, spriteVIPPass.transform.position));
		}
	}
}
