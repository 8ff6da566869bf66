/*
 * Lazily creates one analytics wrapper. Its constructor takes the Flurry service, turns on full
 * logging and starts a session with the per-platform keys. Its methods then forward events, errors
 * and user details to that service.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Analytics;

public class FUFlurryManager{

	IAnalytics service;
	
	static FUFlurryManager _instance;

	string _iosApiKey = "YOUR_FLURRY_IOS_API_KEY";
	string _androidApiKey = "YOUR_FLURRY_ANDROID_API_KEY";

	//Initialization

	public FUFlurryManager()
	{
		service = Flurry.Instance;
		service.SetLogLevel(LogLevel.All);
		service.StartSession(_iosApiKey, _androidApiKey);
	}
	
	public static FUFlurryManager Instance
	{
		get{
			if(_instance == null)
			{
				_instance = new FUFlurryManager();
			}
			return _instance;
		}
	}



	public void LogEvent(string eventName, Dictionary<string, string> dict)
	{

		// A null dictionary logs the bare event name with no parameters.
		if(dict != null)
			service.LogEvent(eventName, dict);
		else
			service.LogEvent(eventName);
	}
	
	public void LogError(string errorID, string message, System.Object target)
	{
		service.LogError(errorID, message, target);
	}
	
	public void LogUserInfo(string name, int age, UserGender gender)
	{
		// Each user detail is sent on its own. A null or empty name, an age outside 1 to 149, or
		// Unknown gender is skipped, e.g. age 0 or 150 is not sent.
		if(!string.IsNullOrEmpty(name))
			service.LogUserID(name);
		if(age > 0 && age < 150)
			service.LogUserAge(age);
		if(gender != UserGender.Unknown)
			service.LogUserGender(gender);
	}
	
}
