/*
 * MonoBehaviour that, on Start, makes one call to each of several logging methods on the
 * MISARENFlurryManager singleton with fixed sample arguments.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	FUFlurryManager flurryManager;
	// Use this for initialization
	void Start () {
		MISARENFlurryManager flurry = MISARENFlurryManager.Instance;
		// Two calls with different argument sets, 1 and 14.
		flurry.TryLogLevelReachEvent (1, 1, 1);
		flurry.TryLogLevelReachEvent (14, 14, 14);
		flurry.LogTipEvent ("boost");
		flurry.LogPromoEvent ("tap fast", MISARENFlurryManager.PromoAction.Accept);
		flurry.LogEventEvent ("boost", MISARENFlurryManager.EventAction.DoubleByAd);
		flurry.LogUnlockAllMerchEvent (1, 1);
		flurry.LogButtonMusicEvent (0.3f);
		flurry.LogButtonSoundEffectEvent (0.3f);
		flurry.LogButtonLanuageEvent ("en");


	}
}
