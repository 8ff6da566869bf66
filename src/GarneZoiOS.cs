using UnityEngine;

/// <summary>
/// iOS backend, created by GarneZoManager.Awake when built with UNITY_IPHONE, and on platforms
/// other than Android, where it serves as the no-op backend.
/// </summary>
public class GarneZoiOS : GarneZoBase
{
    #region Authentication
    public override void AuthenticatePlayer()
    {
    }

    public override bool isPlayerAuthenticated()
    {
		return false;
    }
    #endregion

    #region Achievement & Leaderboard

    public override void SubmitAchievement(string identifier, double progress)
    {

        // Progress outside 0 to 100 reports failure through OnAchievementSubmitted and returns;
        // in-range progress raises no event in this method.
        if (progress > 100.0 || progress < 0.0)
        {
            if (this.OnAchievementSubmitted != null)
            {
                OnAchievementSubmitted(false);
            }
            return;
        }
    }

    public override void SubmitLeaderboard(string identifier, long score)
    {
    }

    #endregion
    #region native popup level view and leaderboard view

    public override void PopupAchievementsPanel()
    {
    }

    public override void PopupLeaderboardPanel()
    {
    }
    #endregion

    public override void ResetAchievements()
    {
    }

    public override void GetLeaderboardRanking(string leaderboardID)
    {
    }
}
