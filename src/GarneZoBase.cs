/*
 * Abstract contract for a game-services backend: subclasses implement sign-in, achievements,
 * leaderboards and their panels. Asynchronous outcomes are reported through the public callback
 * fields, which callers assign before making requests.
 */
using System;

public abstract class GarneZoBase {

    public Action<bool> OnAuthenticationFinished;
    public Action<bool> OnAchievementSubmitted;
    public Action<bool> OnLeaderboardSubmitted;
    public Action<string, int> OnGotLeaderboardRanking;

    public abstract void AuthenticatePlayer();
    public abstract bool isPlayerAuthenticated();
    public abstract void SubmitAchievement(string identifier, double progress); 
    public abstract void SubmitLeaderboard(string identifier, long score);
    public abstract void PopupAchievementsPanel();
    public abstract void PopupLeaderboardPanel();
    public abstract void ResetAchievements();
    public abstract void GetLeaderboardRanking(string leaderboardID);
}
