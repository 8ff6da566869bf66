/*
 * Routes sign-in, achievement progress, leaderboard scores and the native panels through Unity's
 * Social API after activating Google Play Games as its platform. Outcomes are reported through the
 * base class callbacks when they are subscribed. Each submit and panel call first checks
 * authentication, so nothing else takes effect until AuthenticatePlayer has succeeded.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Android implementation of GarneZoBase over Unity's Social API.
/// </summary>
public class GarneZoAndroid : GarneZoBase
{

    public GarneZoAndroid()
        : base()
    {
        PlayGamesPlatform.Activate();
    }

    public override void AuthenticatePlayer()
    {
        Social.localUser.Authenticate((bool success) => {
            if (OnAuthenticationFinished != null){
                OnAuthenticationFinished(success);
            }
        });
    }

    public override bool isPlayerAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    public override void SubmitAchievement(string identifier, double progress)
    {
        // When signed out, the call returns without invoking OnAchievementSubmitted, so listeners
        // get no result at all.
        if(!isPlayerAuthenticated())
        {
            return;
        }

        // Progress is a percentage, so a value such as 150 or -1 is rejected with a false callback
        // and never sent.
        if (progress > 100 || progress < 0)
        {
            if (OnAchievementSubmitted != null) {
                OnAchievementSubmitted(false);
            }
            return;
        }

        Social.ReportProgress(identifier, progress, (bool success) => {
            if (OnAchievementSubmitted != null){
                OnAchievementSubmitted(success);
            }
        });
    }

    public override void SubmitLeaderboard(string identifier, long score)
    {
        if (!isPlayerAuthenticated())
        {
            return;
        }

        // Unlike achievements, scores are sent without any range check.
        Social.ReportScore(score, identifier,(bool success) => {
            if (OnLeaderboardSubmitted != null ){
                OnLeaderboardSubmitted(success);
            }
        });
    }

    public override void PopupAchievementsPanel()
    {
        if (!isPlayerAuthenticated())
        {
            return;
        }
        
        Social.ShowAchievementsUI();
    }

    public override void PopupLeaderboardPanel()
    {
        if (!isPlayerAuthenticated())
        {
            return;
        }
        
        Social.ShowLeaderboardUI();
        
    }

	public override void ResetAchievements(){
		Debug.Log ("ResetAchievements are only available for iOS ");
	}

	public override void GetLeaderboardRanking(string leaderboardID){
	}
}
