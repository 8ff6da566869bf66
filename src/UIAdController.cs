/*
 * Demo screen for the ads. It attaches a reward handler to the FUAdManager singleton, initializes
 * the AdMob manager for the banner buttons, and shows whether a rewarded video is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdController : MonoBehaviour {

	private FUAdManager adManager;

	public	Text	text;
	public	Text	counter;
	public	Text	indicator;

		void Start ()
	{
		adManager = FUAdManager.Instance;
		// Assignment replaces any handler already on this field.
		adManager.OnFUVideoAdEnded = OnVideoAdEnded;
		// Must run before the banner buttons are used, because it creates the banner view they
		// show and hide.
		FUAdMobManager.Instance.InitializeManager();
	}

	private int	gem;
	void OnVideoAdEnded (bool isWatched)
	{
		// Each call adds 100, so after three calls the text reads "Gem : 300".
		gem += 100;
		text.text = "Gem : " + gem;
	}

	public void ShowVideoAd ()
	{
		if (adManager.isRewardedVideoAvailable()) {
			indicator.text = "Is Video Ready: YES";
			adManager.ShowRewardedVideo ();
		} else {
			indicator.text = "Is Video Ready: NO";
		}
	}

	public void ShowBannerAd ()
	{
		FUAdMobManager.Instance.ShowBannerAd ();
	}

	public void HideBannerAd ()
	{
		FUAdMobManager.Instance.HideBannerAd ();
	}

}
