/*
 * A test screen for a social manager singleton: Start subscribes handlers to its initialization,
 * login, logout, invite and post events, and OnDestroy removes the same set. Buttons call LogWhat,
 * UpdateStory and Invite, which forward to the manager; results come back through the handlers,
 * which report through Logger. Update polls login state every frame for the status label, while
 * Switcher sets the login button caption and enables the story and invite buttons only when logged
 * in, and runs on initialization, login and logout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISocialController : MonoBehaviour
{
    public Text text;
    public Text txtLog;

    public Button btnLog;
    public Button btnUpdateStory;
    public Button btnInvite;

    /// <summary>
    /// Set in Start and used by every other method, so OnDestroy and the button methods rely on
    /// Start having run first.
    /// </summary>
    private FUSocialManager socialManager;

    // Use this for initialization
    void Start()
    {
        socialManager = FUSocialManager.Instance;

        socialManager.OnSocialManagerInitialized += OnSocialManagerInitialized;
        socialManager.OnLoginFinished += OnLoginFinished;
        socialManager.OnLoginFailed += OnLoginFailed;
        socialManager.OnLogoutFinished += OnLogoutFinished;
        socialManager.OnLogoutFailed += OnLogoutFailed;

        socialManager.OnInviteFinished += OnInviteFinished;
        socialManager.OnInviteCancelled += OnInviteCancelled;
        socialManager.OnInviteFailed += OnInviteFailed;

        socialManager.OnPostFinished += OnPostFinished;
        socialManager.OnPostCancelled += OnPostCancelled;
        socialManager.OnPostFailed += OnPostFailed;
    }

    // The manager outlives the scene: a destroyed screen keeps none of its handlers.
    void OnDestroy()
    {
        socialManager.OnSocialManagerInitialized -= OnSocialManagerInitialized;
        socialManager.OnLoginFinished -= OnLoginFinished;
        socialManager.OnLoginFailed -= OnLoginFailed;
        socialManager.OnLogoutFinished -= OnLogoutFinished;
        socialManager.OnLogoutFailed -= OnLogoutFailed;

        socialManager.OnInviteFinished -= OnInviteFinished;
        socialManager.OnInviteCancelled -= OnInviteCancelled;
        socialManager.OnInviteFailed -= OnInviteFailed;

        socialManager.OnPostFinished -= OnPostFinished;
        socialManager.OnPostCancelled -= OnPostCancelled;
        socialManager.OnPostFailed -= OnPostFailed;
    }

    /// <summary>
    /// One button serves both actions, choosing by the current login state; Switcher keeps its
    /// caption matching the action a click will take.
    /// </summary>
    public void LogWhat()
    {
        if (socialManager.isLoggedIn())
        {
            socialManager.Logout();
        }
        else
        {
            socialManager.Login();
        }
    }

    public void UpdateStory()
    { 
        // Passes fixed sample strings for the story fields, so the post content never comes from
        // user input.
        socialManager.UpdateStory("message", "name", "caption", "description", "https://www.apple.com/au/", "http://dreamatico.com/data_images/apple/apple-1.jpg");
    }

    public void Invite()
    {
        socialManager.Invite("invite message", "title");
    }

    void Update()
    {
        // Polled each frame instead of driven by events, so the label follows the manager's state
        // even when no login or logout event arrives.
        text.text = socialManager.isLoggedIn() ? "LoggedIn: YES" : "LoggedIn: No";
    }

    public void Switcher()
    {
        var txt = btnLog.GetComponentInChildren<Text>();
        if (socialManager.isLoggedIn())
        {
            // Story and invite are enabled only while logged in; when logged out both are disabled
            // and the caption reads "Login".
            btnUpdateStory.interactable = true;
            btnInvite.interactable = true;

            txt.text = "Logout";
        }
        else
        {
            btnUpdateStory.interactable = false;
            btnInvite.interactable = false;

            txt.text = "Login";
        }
    }

    #region Event Handler

    public void OnSocialManagerInitialized()
    {
        Switcher();
        // The login button becomes clickable only once the manager reports it is initialized, and
        // Switcher has set its caption just before.
        btnLog.interactable = true;
    }

    public void OnLoginFinished()
    {
        string logMessage = "OnLoginFinished";
        Logger(logMessage);
        Switcher();
    }

    public void OnLoginCancelled()
    {
        string logMessage = "OnLoginCancelled";
        Logger(logMessage);
    }

    public void OnLoginFailed(string error)
    {
        string logMessage = "OnLoginFailed with error: " + error;
        Logger(logMessage);

    }

    public void OnLogoutFinished()
    {
        string logMessage = "OnLogoutFinished";
        Logger(logMessage);
        Switcher();

    }

    public void OnLogoutFailed(string error)
    {
        string logMessage = "OnLogoutFailed with error: " + error;
        Logger(logMessage);
    }

    public void OnInviteFinished(string requestID, List<string> invitedIDs)
    {
        // assemble a string containing all IDs provided by the SDK
        string invitedCommaSeparated = string.Empty;
        // Example: IDs ["a","b"] build "a,b," and the trailing comma is then trimmed to give
        // "a,b"; an empty list leaves an empty string, and the Length check skips Remove.
        foreach (string id in invitedIDs)
        {
            invitedCommaSeparated += (id + ",");
        }

        // remove last comma if it exists
        if (invitedCommaSeparated.Length >= 1)
        {
            invitedCommaSeparated = invitedCommaSeparated.Remove(invitedCommaSeparated.Length - 1);
        }

        string logMessage = "OnInviteFinished with requestID: " + requestID + " IDs: " + invitedCommaSeparated;
        Logger(logMessage);
    }

    public void OnInviteCancelled()
    {
        string logMessage = "OnInviteCancelled";
        Logger(logMessage);
    }
    public void OnInviteFailed(string error)
    {
        string logMessage = "OnInviteFailed with error: " + error;
        Logger(logMessage);
    }
    public void OnPostFinished()
    {
        string logMessage = "OnPostFinished";
        Logger(logMessage);

    }
    public void OnPostCancelled()
    {
        string logMessage = "OnPostCancelled";
        Logger(logMessage);

    }
    public void OnPostFailed(string error)
    {
        string logMessage = "OnPostFailed with error: " + error;
        Logger(logMessage);
    }

	/// <summary>
	/// txtLog shows only the latest message, replacing the previous one, while Debug.Log keeps
	/// every message in the console.
	/// </summary>
	public void Logger(string s)
	{
		txtLog.text = s;
		Debug.Log(s);
	}
    #endregion
}
