using System;
using System.Globalization;
using System.Net;
using System.Threading;

using UnityEngine;

public class TimeController : Singleton<TimeController>
{
	public delegate void delegateOnOfflineBegin(DateTime utc_local);
	public delegate void delegateOnOfflineEnd(float offlineDuration);
	
	public delegate void delegateOnOfflineTimeDidFetch(float offlineDuration);
	public delegate void delegateOnNewDay();
	
	public delegateOnOfflineBegin OnOfflineBegin;
	public delegateOnOfflineEnd OnOfflineEnd;
	
	public delegateOnOfflineTimeDidFetch OnClaimOfflineTime;
	public delegateOnNewDay OnNewDay;

	public bool isOnline
	{
		get
		{
			return _isOnline;
		}
	}

	bool _isOnline;

	/// <summary>
	/// Milliseconds, counted down by frame time in Update.
	/// </summary>
	int timeout = 3000;
	int timeoutCounter = -1;

	bool isReady;

	// HTTP fetch: the time is read from the Date header of the response
	string[] timeServers = 
	{
		"http://www.google.com", 
		"http://www.apple.com", 
		"http://www.microsoft.com"
	};

	int timeServerIndex;

	#region API

	public DateTime lastDay;

	DateTime offlineStartTime;
	float offlineDuration;

	bool offlineDidStart;

	#endregion

	#region Init

	public void Initialize()
	{
		isReady = true;

		// Load saved data
		GetData();

		// Thread callback
		GetTimeAsync();
	}

	void SaveData()
	{
		var json = new SimpleJSON.JSONClass();

		json[Constants.JSON_KEY_OFFLINE_DID_START] = offlineDidStart ? Boolean.TrueString : Boolean.FalseString;
		json[Constants.JSON_KEY_OFFLINE_DURATION] = offlineDuration.ToString();
		// Written with the current culture's date format. If TryParse fails on load, lastDay stays
		// DateTime.MinValue.
		json[Constants.JSON_KEY_TIME_LAST_DAY] = lastDay.ToString();
		json[Constants.JSON_KEY_OFFLINE_START_TIME] = offlineStartTime.ToString();

		var jsonCypher = StringCipher.Encrypt(json.ToString(), "YOUR_ENCRYPTION_KEY");

		PlayerPrefs.SetString(Constants.JSON_KEY_TIME, jsonCypher);
	}

	void GetData()
	{
		SimpleJSON.JSONNode json = new SimpleJSON.JSONClass();

		var cypher = PlayerPrefs.GetString(Constants.JSON_KEY_TIME);
		// Check if empty to avoid parse error
		if (!String.IsNullOrEmpty(cypher))
		{
			json = SimpleJSON.JSON.Parse(StringCipher.Decrypt(cypher, "YOUR_ENCRYPTION_KEY"));
		}

		// On a failed parse the fields keep their defaults.
		if (json != null)
		{
			Boolean.TryParse((string)json[Constants.JSON_KEY_OFFLINE_DID_START], out offlineDidStart);
			
			float.TryParse((string)json[Constants.JSON_KEY_OFFLINE_DURATION], out offlineDuration);
			
			DateTime.TryParse((string)json[Constants.JSON_KEY_TIME_LAST_DAY], out lastDay);
			DateTime.TryParse((string)json[Constants.JSON_KEY_OFFLINE_START_TIME], out offlineStartTime);
		}
	}

	#endregion

	#region Offline

	// Call this only once to avoid a double offline status
	public void OfflineBegin()
	{
		if (!isReady)
		{
			return;
		}

		// Start of offline window
		CheckOfflineBegin();
			
		// Saved at once so the offline start survives the app being closed. OfflineEnd does not
		// save.
		SaveData();
	}

	// Call this only once to avoid a double offline status
	public void OfflineEnd()
	{
		if (!isReady)
		{
			return;
		}

		// End of offline window
		CheckOfflineEnd();
	}

	public void ClaimOfflineTimeFromData()
	{
		if (!isReady)
		{
			return;
		}

		ClaimOfflineTime(offlineDuration);
	}

	#endregion

	#region Internal
	
	void CheckOfflineBegin()
	{
		_isOnline = false;
		offlineDidStart = true;
		
		offlineStartTime = DateTime.UtcNow;
		
		if (OnOfflineBegin != null)
		{
			OnOfflineBegin(offlineStartTime);
		}
	}
	
	void CheckOfflineEnd()
	{
		if (offlineDidStart)
		{
			offlineDidStart = false;

			// Device clock estimate. A successful server fetch replaces it with server time minus
			// the same start.
			offlineDuration = (float)(DateTime.UtcNow - offlineStartTime).TotalSeconds;

			if (OnOfflineEnd != null)
			{
				OnOfflineEnd(offlineDuration);
			}

			GetTimeAsync();
		}
	}

	void ClaimOfflineTime(float offlineDuration)
	{
		if (offlineDuration > 0)
		{
			if (OnClaimOfflineTime != null)
			{
				OnClaimOfflineTime(offlineDuration);
			}
			
			// Zeroing the field makes each duration claimable only once; the parameter shadows the
			// field.
			this.offlineDuration = 0;
		}
	}

	void ClaimNewDay(DateTime date)
	{
		if (IsItNextDay(date, lastDay))
		{			
			lastDay = date;

			if (OnNewDay != null)
			{
				OnNewDay();
			}
		}
	}

	/// <summary>
	/// Counts full 24-hour spans, not calendar dates. Example: 10:00 to 09:00 next day is 23 h, so
	/// it returns false. An unset lastDay always counts as a new day.
	/// </summary>
	bool IsItNextDay(DateTime now, DateTime lastSave)
	{
		double totalDays = (now - lastSave).TotalDays;
		
		if (totalDays >= 1)
		{
			return true;
		}
		
		return false;
	}

	void OnGetTimeAsync(bool success, DateTime now)
	{
		if (!success)
		{
			return;
		}

		_isOnline = true;

		// offlineStartTime comes from the device clock, so the result mixes server and device
		// time. Without one (a first run) no time was spent offline.
		if (offlineStartTime != DateTime.MinValue)
		{
			offlineDuration = (float)(now - offlineStartTime).TotalSeconds;
		}

		// Claimed by Update
		day = now;
		shouldClaim = true;
	}

	#endregion

	#region HTTP Time

	void GetTimeAsync()
	{
		timeServerIndex = 0;

		GetTimeAsyncHelper();
	}

	bool GetTimeAsyncHelper()
	{
		if (timeServerIndex < timeServers.Length)
		{
			return GetTimeAsyncFromServer(timeServers[timeServerIndex]);
		}
		return false;
	}

	bool GetTimeAsyncFromServer(string server)
	{
		var httpReq = WebRequest.Create(server) as HttpWebRequest;

		if (httpReq != null)
		{
			timeoutCounter = timeout;
			request = httpReq;

			httpReq.BeginGetResponse(new AsyncCallback(result => answer = result), httpReq);

			return true;
		}

		return false;
	}
		
	// Timeout
	void Update()
	{
		// The answer its thread handed over; a late one of an earlier request is dropped
		IAsyncResult result = Interlocked.Exchange(ref answer, null);
		if (result != null && result.AsyncState == request)
		{
			FinishWebRequest(result);
		}

		if (timeoutCounter > 0)
		{
			timeoutCounter -= (int)(Time.deltaTime * 1000);

			if (timeoutCounter < 0)
			{
				WebRequestFail();
			}
		}

		if (shouldClaim)
		{
			shouldClaim = false;

			ClaimNewDay(day);
			ClaimOfflineTime(offlineDuration);
		}
	}

	DateTime day;
	bool shouldClaim;
	HttpWebRequest request;
	IAsyncResult answer;

	/// <summary>
	/// Runs on the main thread, from Update, once the request in flight has its answer.
	/// </summary>
	void FinishWebRequest(IAsyncResult result)
	{
		timeoutCounter = -1;

		try
		{
			var response = (result.AsyncState as HttpWebRequest).EndGetResponse(result) as HttpWebResponse;

			if (response.StatusCode == HttpStatusCode.OK)
			{
				var date = response.GetResponseHeader("Date");

				// The Date header is GMT; ToUniversalTime keeps it comparable with
				// DateTime.UtcNow.
				var dt = Convert.ToDateTime(date, CultureInfo.InvariantCulture).ToUniversalTime();

				WebRequestSuccess(dt);
			}
			response.Close();
		}
		catch
		{
			// Failing to get the HTTP time is common - try the next server
			WebRequestFail();
		}
	}

	void WebRequestSuccess(DateTime dateTime)
	{
		timeServerIndex = 0;

		OnGetTimeAsync(true, dateTime);
	}

	void WebRequestFail()
	{
		timeServerIndex++;

		if (!GetTimeAsyncHelper()) // Failed
		{
			OnGetTimeAsync(false, DateTime.UtcNow);
		}
	}

	#endregion
}
