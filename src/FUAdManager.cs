/*
 * Wraps a rewarded-video ad agent in one persistent Unity component. Instance finds or creates the
 * manager, Start starts the agent and initializes rewarded video, and OnEnable and OnDisable
 * attach and detach handlers on the agent's static events. Callers check isRewardedVideoAvailable,
 * call ShowRewardedVideo, and learn of a granted reward through OnFUVideoAdEnded. Application
 * pause and resume are forwarded to the agent.
 */
using UnityEngine;
using com.ootii.Messages;

public class FUAdManager : MonoBehaviour {


    public const string FUAppLovinSDKKey = "YOUR_APPLOVIN_SDK_KEY";



    private static FUAdManager _instance;
    /// <summary>
    /// True only after Instance has stored a manager. It does not search the scene, so a manager
    /// placed in a scene reads as inactive until Instance is first used.
    /// </summary>
    public static bool isActive
    {
        get
        {
            return _instance != null;
        }
    }

    public static FUAdManager Instance
    {
        get 
        {
            if (_instance == null)
            {
                // A manager already in the scene is reused before a new one is made, which keeps
                // the instance single.
                _instance = FindObjectOfType(typeof(FUAdManager)) as FUAdManager;
                if(_instance == null)
                {
                    GameObject container = new GameObject("FUAdManager");
                    // The created container survives scene loads. Start marks the component's own
                    // object the same way, which covers a manager placed in a scene.
                    DontDestroyOnLoad(container);
                    _instance = container.AddComponent<FUAdManager>();
                }
            }
            return _instance;
        }
    }



    /// <summary>
    /// Only RewardedVideoAdRewardedEvent raises this, always with true. Nothing here raises it with
    /// false, so a closed or skipped video produces no call.
    /// </summary>
    public delegate void FUVideoAdEndedDelegate(bool isWatched);
    public FUVideoAdEndedDelegate OnFUVideoAdEnded;


    #region Initialization

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        Supersonic.Agent.start();
 
        // The device identifier is passed as the user id for rewarded-video initialization.
        string userId = SystemInfo.deviceUniqueIdentifier;
        string appKey = "YOUR_SUPERSONIC_APP_KEY";
 
        Supersonic.Agent.initRewardedVideo(appKey, userId);
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
            Supersonic.Agent.onPause();
        else
            Supersonic.Agent.onResume();
    }

    #endregion


    #region 
    private void RewardedVideoInitSuccessEvent() {}
    private void RewardedVideoInitFailEvent(SupersonicError error) {}
    private void RewardedVideoAdOpenedEvent() {}
    private void RewardedVideoAdClosedEvent() {}
    private void VideoAvailabilityChangedEvent(bool available) {}
    private void VideoStartEvent() {}
    private void VideoEndEvent() {}
    /// <summary>
    /// The only handler with a body; it turns the agent's reward callback into
    /// OnFUVideoAdEnded(true) when a listener is set.
    /// </summary>
    private void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
    {
        if(OnFUVideoAdEnded != null)
            OnFUVideoAdEnded(true);
    
    }



    #endregion

    #region Public Methods

    public bool isRewardedVideoAvailable()
    {
        return Supersonic.Agent.isRewardedVideoAvailable();
    }


    public void ShowRewardedVideo()
    {
        // When no video is available nothing is shown and no callback follows.
        if(isRewardedVideoAvailable())
        {
            Supersonic.Agent.showRewardedVideo();
        }
    }
    #endregion 


    /// <summary>
    /// Handlers are added here and removed in OnDisable with the same method groups. A disabled
    /// manager therefore stops receiving the static events, and those events no longer reference
    /// it.
    /// </summary>
    private void OnEnable()
    {
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;        
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;
    }

    private void OnDisable()
    {
        SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;        
        SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
        SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
    }
}
