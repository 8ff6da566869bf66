using System;
using UnityEngine;

public class GarneZoManager : MonoBehaviour
{
    private GarneZoBase gameKit;
    private bool _isAuthenticated;

    #region singleton

    private static GarneZoManager _instance;

    public static bool isActive
    {
        get { return _instance != null; }
    }

    public static GarneZoManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GarneZoManager)) as GarneZoManager;
				if (_instance == null)
				{
					var go = new GameObject("GarneZoManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<GarneZoManager>();
				}
            }
            return _instance;
        }
    }

    void Awake()
    {   
        #if UNITY_IPHONE
        gameKit = new GarneZoiOS();
        #elif UNITY_ANDROID
        gameKit = new GarneZoGooglePlay();
        #else
        gameKit = new GarneZoiOS();
        #endif

        gameKit.OnAuthenticationFinished += OnLocalAuthenticationFinished;
        gameKit.OnAchievementSubmitted += OnLocalAchievementSubmitted;
        gameKit.OnLeaderboardSubmitted += OnLocalLeaderboardSubmitted;
        gameKit.OnGotLeaderboardRanking += OnLocalGotLeaderboardRanking;
    }

    #endregion

    public bool IsPlayerAuthenticated()
    {
        return gameKit.isPlayerAuthenticated();
    }

    #region Event

    public Action<bool> OnAuthenticationFinished;
    public Action<bool> OnAchievementSubmitted;
    public Action<bool> OnLeaderboardSubmitted;
    public Action<string, int> OnGotLeaderboardRanking;

    private void OnLocalAuthenticationFinished(bool success)
    {
        _isAuthenticated = success;
        if (OnAuthenticationFinished != null)
        {
            OnAuthenticationFinished(success);
        }
        Debug.Log("OnAuthenticationFinished: " + success);
    }

    private void OnLocalAchievementSubmitted(bool success)
    {
        if (OnAchievementSubmitted != null)
        {
            OnAchievementSubmitted(success);
        }

        Debug.Log("OnAchievementSubmitted: " + success);
    }

    private void OnLocalLeaderboardSubmitted(bool success)
    {
        if (OnLeaderboardSubmitted != null)
        {
            OnLeaderboardSubmitted(success);
        }
        Debug.Log("OnLeaderboardSubmitted: " + success);
    }

    private void OnLocalGotLeaderboardRanking(string leaderboardID, int rank)
    {
        if (OnGotLeaderboardRanking != null)
        {
            OnGotLeaderboardRanking(leaderboardID, rank);
        }
        Debug.Log("OnGotLeaderboardRanking: id:" + leaderboardID + "   rank:" + rank);
    }
    #endregion

    //use to authen player, and I suggest you should call this at least once before using the feature of gamecenter.
    public void AuthenticatePlayer()
    {
        if (gameKit != null)
        {
            gameKit.AuthenticatePlayer();
        }
    }

    //identifier is a key in gamecenter.   progress's range in [0-100]
    public void SubmitAchievement(string identifier, double progress)
    {
        if (gameKit != null)
        {
            gameKit.SubmitAchievement(identifier, progress);
        }
    }

    //identifier is a key in gamecenter.  score is a number.
    public void SubmitLeaderboard(string identifier, long score)
    {
        if (gameKit != null)
        {
            gameKit.SubmitLeaderboard(identifier, score);
        }
    }

    //call to popup the local gamecenter achievements view.
    public void PopupAchievementsPanel()
    {
        if (gameKit != null)
        {
            gameKit.PopupAchievementsPanel();
        }
    }

    //call to popup the local gamecenter leaderboard view.
    public void PopupLeaderboardPanel()
    {
        if (gameKit != null)
        {
            gameKit.PopupLeaderboardPanel();
        }
    }

    //reset all achievement data. Only done once the player is authenticated.
    public void ResetAchievements()
    {
        if (_isAuthenticated)
        {
            gameKit.ResetAchievements();
        }
    }

    //leaderboardID is a key in gamecenter. after call this function, it will invoke a event, you can get the result from the event, by subscribe OnGotLeaderboardRanking
    public void GetLeaderboardRanking(string leaderboardID)
    {
        if (gameKit != null)
        {
            gameKit.GetLeaderboardRanking(leaderboardID);
        }
    }
}
