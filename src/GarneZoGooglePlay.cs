/*
 * Implements GarneZoBase on Unity's Social API with Google Play Games as its backend. The
 * constructor activates that platform, then each request checks sign-in and reports results
 * through the base class callbacks. Requests made while signed out return at once and raise no
 * callback.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GarneZoGooglePlay : GarneZoBase {


    public GarneZoGooglePlay()
    {
        // Activation makes Play Games the Social backend, so this object must be built before any
        // Social call goes to Google Play.
        PlayGamesPlatform.Activate();
    }


    #region implemented abstract members of GarneZoBase


    #region PlayerAuth

    public override void AuthenticatePlayer()
    {
            Social.localUser.Authenticate((bool success) => {
                if(OnAuthenticationFinished != null)
                    OnAuthenticationFinished(success);
            });
    }


    public override bool isPlayerAuthenticated()
    {
        return Social.localUser.authenticated;
    }



    #endregion


    #region Achievement

    public override void SubmitAchievement(string identifier, double progress)
    {
        if(!isPlayerAuthenticated())
            return;

        // Progress is taken as a percentage. Values outside 0 to 100 report false without
        // contacting the service, e.g. 120 fails while 100 is sent.
        if(progress > 100 || progress < 0)
        {
            if(OnAchievementSubmitted != null)
                OnAchievementSubmitted(false);
            return;
        }

        Social.ReportProgress(identifier, progress, (bool success) =>
        {
            if(OnAchievementSubmitted != null)
                OnAchievementSubmitted(success);
        });
    }


    

    #endregion

    #region Leaderboard

    public override void SubmitLeaderboard(string identifier, long score)
    {
        if(!isPlayerAuthenticated())
            return;
        // Social.ReportScore takes the score first and the id second, the reverse of this method's
        // parameters.
        Social.ReportScore(score, identifier, (bool success) =>
        {
            if(OnLeaderboardSubmitted != null)
                OnLeaderboardSubmitted(success);
        });
    }

    #endregion


    #region PopupPanel

    public override void PopupAchievementsPanel()
    {
        if(!isPlayerAuthenticated())
            return;
        Social.ShowAchievementsUI ();
    }

    public override void PopupLeaderboardPanel()
    {
        if(!isPlayerAuthenticated())
            return;
        Social.ShowLeaderboardUI ();
    }

    #endregion


    /// <summary>
    /// Only logs a message; nothing is reset and no callback is raised.
    /// </summary>
    public override void ResetAchievements()
    {
        Debug.Log("ResetAchievements are only available for iOS ");
    }



    public override void GetLeaderboardRanking(string leaderboardID)
    {
    }
    #endregion
}
