/*
 * Keeps a UTC clock that starts from device time and is replaced by the Date header of an HTTP
 * response from one of three servers. Each frame it also advances by whole seconds of real time.
 * Start seeds the clock and sends the first request, and resuming from pause sends another.
 * Truthful tells whether the latest handled response supplied the time.
 */
using UnityEngine;
using System.Collections;

public class ClockManager : FUSingleton<ClockManager>{
	string[] timeServers = 
	{
		"http://www.google.com",
		"http://www.apple.com",
		"http://www.microsoft.com"
	};
	int timeServerIndex = 0;

	float timeOutMax = 3.0f;
	float timeOffsetLimit = 15.0f;
	float nextTime = 0.0f;
	float timeTickInterval = 1.0f;
	System.DateTime _currentTime;
	bool _truthful = false;

	public System.DateTime CurrentTime
	{
		get{ return _currentTime;}
	}

	public bool Truthful
	{
		get{ return _truthful;}
	}

	// Use this for initialization
	void Start () {
		_currentTime = System.DateTime.UtcNow;
		this.GetUTCTimeASyncFromHeadRequest();
	}

	void TimeTick(int delta)
	{
		_currentTime = _currentTime.AddSeconds(delta);
	}

	void TimeCheck(){
		if(Time.realtimeSinceStartup >= nextTime){
			// Only whole elapsed intervals are added, and nextTime moves by that count, so the
			// fraction carries over: at realtime 3.4 with nextTime 0, three seconds are added and
			// nextTime becomes 3.
			float overLayTime =  Time.realtimeSinceStartup - nextTime;
			if(overLayTime > timeTickInterval){
				int count = (int)(overLayTime/timeTickInterval);
				TimeTick(count);
				nextTime += count;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		TimeCheck();
	}

	public void GetUTCTimeASyncFromHeadRequest()
	{
		WWW www = new WWW(timeServers[timeServerIndex]);
		StartCoroutine(HandleTimeResponse(www));
	}
	
	IEnumerator HandleTimeResponse(WWW www){
		float wait = 0;
		// Frame time counts toward the 3-second limit, and once it is reached the response is
		// treated as failed.
		while(!www.isDone && wait < timeOutMax){
		    wait += Time.deltaTime;
		    yield return 0;
		}

		System.DateTime theTime = System.DateTime.UtcNow;
		bool success = false;
		//WWW fetch success
		if(www.error == null
		 && wait < timeOutMax
		 && www.responseHeaders.ContainsKey("DATE"))
		{
			string dateHead = www.responseHeaders ["DATE"];
			theTime = System.Convert.ToDateTime(dateHead, System.Globalization.CultureInfo.InvariantCulture).ToUniversalTime();
			success = true;
		}else{
			// try next one
			timeServerIndex ++;
			// The next request uses the following server, wrapping after the last; the clock here
			// falls back to device time.
			if(timeServerIndex >= timeServers.Length)
				timeServerIndex = 0;
		}

		_truthful = success;
		_currentTime = theTime;
	}

    private void OnApplicationPause(bool didPause)
    {
        //On focus back on the application, fetch the time again
        if(!didPause)
            GetUTCTimeASyncFromHeadRequest();
    }
}
