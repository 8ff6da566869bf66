/*
 * Shows a rating prompt whose title and gem icon depend on whether the player has rated before and
 * on the current bundle number. Rating grants a premium reward once per new bundle number, stores
 * the claim flag and bundle number, hides the popup and opens the store review page.
 */
using UnityEngine;

public class RateUsPopUp : MISARENPopUp {


	public UILabel labelTitle;
	public UILabel labelAmount;
	public GameObject gem;
	/// <summary>
	/// Default reward shown until Start replaces it with the stored RATE_REWARD value.
	/// </summary>
	float amount = 30;

	enum RateType {
		NeverRate,
		NewVersion,
		Claimed
	}

	public override void Start ()
	{
		base.Start ();
		amount = Singleton<GameValueManager>.instance.GetValue (GameValueManager.GameValueType.RATE_REWARD);
		labelAmount.text = "+" + amount;
	}

	public override void OnShow ()
	{
		base.OnShow ();


		RateType type = GetRateType ();
		switch (type) {
		case RateType.NeverRate:
			gem.SetActive (true);
			SetTitle ("RATE_DESC");
			break;
		case RateType.NewVersion:
			gem.SetActive (true);
			SetTitle ("RATE_DESC_NEW_VERSION");
			break;
		case RateType.Claimed:
			gem.SetActive (false);
			SetTitle ("RATE_DESC_CLAIMED");
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// A stored claim value of zero or below counts as never rated, and is checked before the
	/// version; e.g. claim 1 with stored bundle 12 and current 13 gives NewVersion, and with stored
	/// 13 gives Claimed.
	/// </summary>
	RateType GetRateType ()
	{
		RateType currentType;
		float isRated = Singleton<GameValueManager>.instance.GetValue (GameValueManager.GameValueType.IS_RATE_CLAIMED);
		float lastRateVersion = Singleton<GameValueManager>.instance.GetValue (GameValueManager.GameValueType.LAST_RATED_VERSION);
		// The bundle number is the version mark written on rating; a stored value below it
		// (including zero when never rated) makes an earlier rater eligible again.
		bool isNewVersion = lastRateVersion < TrackedAppVersion.BundleNumber;
		if (isRated <= 0)
			currentType = RateType.NeverRate;
		else if (isNewVersion)
			currentType = RateType.NewVersion;
		else
			currentType = RateType.Claimed;
		return currentType;
	}

	public void SetTitle(string title){
		labelTitle.GetComponent<PYLabel> ().SetText (title, true);

	}
	public void OnRate(){
		// The type is read before the flag and version are written below, so this tap still sees
		// the state from before rating and pays at most once per bundle number.
		RateType type= GetRateType ();
		if (type == RateType.NeverRate || type == RateType.NewVersion) {
			Singleton<CurrencyManager>.instance.GainCurrency (CurrencyManager.CurrencyType.PREMIUM, amount, Singleton<GameAnimationController>.instance.DisplayPremiumAnimation (amount, Vector3.zero));
		}
		Singleton<GameValueManager>.instance.SetValue (GameValueManager.GameValueType.IS_RATE_CLAIMED, 1);
		Singleton<GameValueManager>.instance.SetValue (GameValueManager.GameValueType.LAST_RATED_VERSION, TrackedAppVersion.BundleNumber);
		Singleton<PYUIController>.instance.Hide (gameObject);

		FUSingleton<FUUtilityManager>.instance.OpenReviewInStore (Constants.APP_ID);
	}
	public void OnSkip(){
		Back ();
	}
}
