// Stand-in for the AppLovin SDK plugin: AppLovin. The plugin reports by sending
// onAppLovinEventReceived(eventName) to the GameObject named by SetUnityAdListener, at the next frame.
// Loads succeed (LOADEDINTER, LOADEDREWARDED); a rewarded video is watched to its end (REWARDAPPROVED,
// then HIDDENREWARDED); an interstitial shows and closes (HIDDENINTER); the banner is shown or hidden.
using System;
using StandIns;
using UnityEngine;

public static class AppLovin
{
	static string listenerName;

	public static void SetSdkKey(string sdkKey)
	{
	}

	public static void InitializeSdk()
	{
		Console.WriteLine("[AppLovin] initialised");
	}

	public static void SetAdPosition(float x, float y)
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	public static void PreloadInterstitial()
	{
		Send("LOADEDINTER");
	}

	public static void ShowInterstitial()
	{
		Console.WriteLine("[AppLovin] interstitial shown");
		Send("HIDDENINTER");
	}

	public static void LoadRewardedInterstitial()
	{
		Send("LOADEDREWARDED");
	}

	public static void ShowRewardedInterstitial()
	{
		Console.WriteLine("[AppLovin] rewarded video shown");
		Send("REWARDAPPROVED");
		Send("HIDDENREWARDED");
	}

	public static void ShowAd()
	{
		Console.WriteLine("[AppLovin] banner shown");
	}

	public static void ShowAd(float x, float y)
	{
		Console.WriteLine("[AppLovin] banner shown at " + x + "," + y);
	}

	public static void HideAd()
	{
		Console.WriteLine("[AppLovin] banner hidden");
	}

	static void Send(string eventName)
	{
		ServiceCallbacks.Post(() =>
		{
			GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
			if (listener == null) return;
			listener.SendMessage("onAppLovinEventReceived", eventName, SendMessageOptions.DontRequireReceiver);
		});
	}
}
