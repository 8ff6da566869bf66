/*
 * Test screen that shows every frame whether the player is signed in, with button handlers that
 * forward to the GarneZoManager instance using fixed sample ids and values.
 */
using UnityEngine;
using UnityEngine.UI;

public class GKUIController : MonoBehaviour {

    public Text text;

    GarneZoManager gk;

	// Use this for initialization
	void Start () {
        
        gk = GarneZoManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
        // Start runs before the first Update, so gk is set by the time it is used here.
        if(gk.IsPlayerAuthenticated()) {
            text.text = "IS Authed: YES";
        } else {
            text.text = "IS Authed: NO";
        }
	}


    public void AuthenticatePlayer()
    {
        gk.AuthenticatePlayer();
    }

    public void SubmitAchievement()
    {
        gk.SubmitAchievement("prestige", 80);
    }


    public void SubmitLeaderboard()
    {
        gk.SubmitLeaderboard("highest_level", 1111);
    }

    public void SubmitAchievementUI()
    {
        gk.PopupAchievementsPanel();
    }

    public void SubmitLeaderboardUI()
    {
        gk.PopupLeaderboardPanel();
    }

}
