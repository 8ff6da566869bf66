/*
 * Gathers helpers: a one-shot UTC time fetch from an HTTP response's Date header, the device's
 * language code, shifting a time into a daily notification window, the iOS major version, and
 * store and Facebook links. The request's callback stores its result and raises didReceive. Update
 * then passes that result to OnFUUtilityTimeFetched, or reports failure with device time after the
 * timeout. SendOutTimeResult ends each fetch by clearing the timeout state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System;
using System.Globalization;

public class FUUtilityManager : FUSingleton<FUUtilityManager> {
	public delegate void FUUtilityTimeFetchedDelegate(bool success, DateTime UTCTime);
	public FUUtilityTimeFetchedDelegate OnFUUtilityTimeFetched;

	TimeSpan startTimeSpan = new TimeSpan(9,0,0);
	TimeSpan endTimeSpan = new TimeSpan(23,0,0);
	float timeout = 5f;
	bool shouldCheckTimeout = false;
	float timeoutCounter = 0;
	// set by the request's thread, sent out by Update on the main thread
	volatile bool didReceive = false;
	bool receivedSuccess;
	DateTime receivedTime;

	float iOSVersion = -1.0f;

	static FUUtilityManager _instance;

	private Dictionary<string, string> languageMap = new Dictionary<string,string>
	{
	    {"English", "en"},
	    {"Japanese", "ja"},
	    {"Chinese", "hans"},
	    {"ChineseSimplified" , "hans"},
		{"ChineseTraditional" , "hant"},
		{"German" , "de"},
		{"Portuguese" , "pt"}
	};

	void Start() {
		iOSVersion = -1.0f;
		// For "iPhone OS 9.3.2" this leaves "9.3.2", and the part before the first dot gives 9;
		// text that is not a number makes TryParse set iOSVersion to 0.
		string iOSVersionString = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
		string majorVersionString = iOSVersionString.Split('.')[0];
		float.TryParse(majorVersionString, out iOSVersion);
	}

	public void GetUTCTimeASyncFromHeadRequest() {
		HttpWebRequest http = (HttpWebRequest)WebRequest.Create("http://www.microsoft.com");
		timeoutCounter = 0;
		shouldCheckTimeout = true;
		// The callback runs on a thread-pool thread; Update hands its result to the listeners.
		http.BeginGetResponse(FinishWebRequest, http);
	}

	void Update(){
		if(didReceive) {
			// Clearing the flag first means each stored result is handled at most once.
			didReceive = false;
			if(shouldCheckTimeout) {
				SendOutTimeResult(receivedSuccess, receivedTime);
			}
		}
		if(shouldCheckTimeout) {
			timeoutCounter += Time.deltaTime;
			// After 5 seconds this reports failure with device time and stops the count. A
			// response that arrives later is dropped.
			if(timeoutCounter > timeout) {
				Debug.Log("ServerTime - Time out");
				SendOutTimeResult(false, DateTime.UtcNow);
			}
		}
	}

	void FinishWebRequest(IAsyncResult result) {
		bool success = false;
	    DateTime theTime = DateTime.UtcNow;
		try {
			 HttpWebResponse response = (result.AsyncState as HttpWebRequest).EndGetResponse(result) as HttpWebResponse;
			 // A non-OK status reports nothing, so only the timeout in Update ends that fetch.
			 if(response.StatusCode == HttpStatusCode.OK) {
			 	string todaysDates = response.GetResponseHeader ("Date");
				// A header that fails to parse throws, and the catch then reports failure with
				// device time.
				theTime = Convert.ToDateTime(todaysDates, CultureInfo.InvariantCulture).ToUniversalTime();
				success = true;
				Debug.Log("ServerTime - Time Fetched");
			 	ReceiveTimeResult(success, theTime);
			 } 
			 response.Close();
		 } catch(Exception) {
		 	// No Internet Connection so return current device time
			Debug.Log("ServerTime - No Internet Exception");
		 	ReceiveTimeResult(false, DateTime.UtcNow);
		 }
	}

	/// <summary>
	/// Both values are written before the volatile flag is set, so Update sees them once it sees
	/// the flag.
	/// </summary>
	void ReceiveTimeResult(bool success, DateTime dateTime) {
		receivedSuccess = success;
		receivedTime = dateTime;
		didReceive = true;
	}

	void SendOutTimeResult(bool success, DateTime dateTime) {
		timeoutCounter = 0;
		shouldCheckTimeout = false;
		if(OnFUUtilityTimeFetched != null) {
			Debug.Log("ServerTime - success:"+success+" time:"+dateTime);
			OnFUUtilityTimeFetched(success, dateTime);
		}
	}

	public string GetBestSupportedLanguage() {
    string currentLanguage = Application.systemLanguage.ToString();
    string useLanguage = "en";
    // Languages missing from the map fall back to "en"; Chinese and ChineseSimplified both map to
    // "hans".
    if (languageMap.ContainsKey(currentLanguage)) {
        useLanguage = languageMap[currentLanguage];
    }
    return useLanguage;
	}

	/// <summary>
	/// Times before 9:00 move to 9:00 the same day, so 07:30 becomes 09:00, and times after 23:00
	/// move to 9:00 the next day. Times from 9:00 to 23:00 inclusive are returned unchanged.
	/// </summary>
	public DateTime ConvertToNotificationDate(DateTime targetDate) {
		TimeSpan currentTimeSpan = targetDate.TimeOfDay;

		if(currentTimeSpan < startTimeSpan) {
			targetDate = targetDate.Date + startTimeSpan;
		} else if(currentTimeSpan > endTimeSpan) {
			targetDate = targetDate.Date.AddDays(1) + startTimeSpan;
		}

		return targetDate;
	}

	public float GetiOSVersion() {
		return iOSVersion;
	}

	public float GetAppVersion() {
		float appVersion = 0;
		// The literal is fixed, so the result is always 3.
		float.TryParse("3.0", out appVersion);
		return appVersion;
	}

	public void OpenReviewInStore(string appID)
	{
	    string appReview = string.Empty;

	    appReview = "http://play.google.com/store/apps/details?id=" + appID;

	    if (appReview.Length > 0)
	    {
	        Application.OpenURL(appReview);
	    }
	}

	public void OpenAppInStore(string appID)
	{
	    string appLink = string.Empty;

	    appLink = "http://play.google.com/store/apps/details?id=" + appID;

	    if (appLink.Length > 0)
	    {
	        Application.OpenURL(appLink);
	    }
	}

	public void OpenFacebookLike(string pageName)
	{
	    Application.OpenURL("https://www.facebook.com/"+pageName);
	}
}
