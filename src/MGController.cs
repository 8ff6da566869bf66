/*
 * Runs one minigame at a time. It picks the minigame data at random from MGManager, builds a
 * prefab named after the data's type, and wraps setup and teardown in transition.Animate calls.
 * CreateMinigame prepares the instance and pauses the game, and BeginMinigame starts it. When the
 * instance's timer finishes, FinishMinigame shows the result bar. EndMinigame then destroys the
 * instance, resumes the game and raises OnMinigameEnd, which the spawner manager uses.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MGController : Singleton<MGController> {
    public delegate void delegateOnMinigameReady(MGItem mg, bool expire);
    public delegate void delegateOnMinigameBegin(MGItem mg);
    public delegate void delegateOnMinigameEnd(MGItem mg);

    public delegateOnMinigameReady OnMinigameReady;
    public delegateOnMinigameBegin OnMinigameBegin;
    public delegateOnMinigameEnd OnMinigameEnd;

    public TransitionOverlay transition;

    public MGBase minigame;
    public MGItem minigameData;
    public MGReward minigameReward;

    public bool isRunning = false;

    public MGItem GetMinigame(MGManager.MGType type, bool expire = true) {
        print("GetMinigame");
        GetMinigameData();

        if (OnMinigameReady != null) {
            OnMinigameReady(minigameData, expire);
        }

        return minigameData;
    }

    private void GetMinigameData() {
        // A new random pick happens only while minigameData is null, so the ready, entry and
        // create steps all reuse the same item.
        if (minigameData == null) {
            minigameData = Macro.RandomFromList(Singleton<MGManager>.instance.minigameList);
        }
    }

    public void ShowEntry() {
        GetMinigameData();
        Singleton<PYUIController>.instance.Show<MinigameEntryPopUp>();
    }

    public void CreateMinigame() {
        isRunning = true;
        minigameReward = null;
        GetMinigameData();
        // Loads the prefab by the type's enum name under Minigame/ and parents it to the minigame
        // layer. It stays inactive until the transition runs midAction.
        minigame = Macro.InstantiatePrefab("Minigame/" + minigameData.type.ToString(), Singleton<PYGameLayerController>.instance.GetLayer(PYGameLayerController.PYGameLayerType.Minigame).gameObject).GetComponent<MGBase>();
        minigame.gameObject.SetActive(false);

        Action midAction = () =>
        {
            minigame.gameObject.SetActive(true);
            // Routes the instance's Finish to FinishMinigame. The subscription is made before
            // Initialize, and EndMinigame removes the same handler.
            minigame.OnFinished += FinishMinigame;
            minigame.Initialize(minigameData);

            print("CreateMinigame");

            Singleton<PYUIController>.instance.Show<MinigameIntroPopUp>();
            print("MinigameIntro PopUp");
            Singleton<GameController>.instance.Pause();
            print("GC Paused");
        
            Singleton<PYGameLayerController>.instance.SetAllLayersEnabled(false, false, new List<PYGameLayerController.PYGameLayerType>() { PYGameLayerController.PYGameLayerType.Default, PYGameLayerController.PYGameLayerType.PopUp, PYGameLayerController.PYGameLayerType.Minigame, PYGameLayerController.PYGameLayerType.TouchBlocker, PYGameLayerController.PYGameLayerType.AnimationMG, PYGameLayerController.PYGameLayerType.AnimationFG });
            print("SetAllLayersEnabled");
        };

        transition.Animate(midAction);
    }

    /// <summary>
    /// CreateMinigame's action must have run first, because Initialize supplies the duration and
    /// item that Begin uses.
    /// </summary>
    public void BeginMinigame() {
        minigame.Begin();
        print("OnMinigameBegin");
        if (OnMinigameBegin != null) {
            OnMinigameBegin(minigameData);
        }
    }

    /// <summary>
    /// Stores the reward chosen by icon and percentage. CreateMinigame clears it to null at the
    /// start of each run.
    /// </summary>
    public void GetReward(string iconName, float percentage) {
        minigameReward = Singleton<MGManager>.instance.RewardForIcon(iconName, percentage);
    }
        
    public void EndMinigame() {
        isRunning = false;

        Action midAction = () => {
            // Unhooks FinishMinigame before the instance is destroyed, then re-enables the layers,
            // unpauses the game and shows the result popup.
            minigame.OnFinished -= FinishMinigame;
            Destroy(minigame.gameObject);
            print("EndMinigame");
            Singleton<PYGameLayerController>.instance.SetAllLayersEnabled(true, false, new List<PYGameLayerController.PYGameLayerType>() { PYGameLayerController.PYGameLayerType.Default, PYGameLayerController.PYGameLayerType.PopUp, PYGameLayerController.PYGameLayerType.Minigame, PYGameLayerController.PYGameLayerType.TouchBlocker, PYGameLayerController.PYGameLayerType.AnimationMG, PYGameLayerController.PYGameLayerType.AnimationFG });
            Singleton<GameController>.instance.Pause(false);
            Singleton<PYUIController>.instance.Show<MinigameResultPopUp>();
        };

        // OnMinigameEnd is raised only in the action passed second to Animate. Listeners, such as
        // the spawner that restarts its countdown, therefore run after midAction.
        Action afterAction = () => {
            if(OnMinigameEnd != null) {
                OnMinigameEnd(minigameData);
            }
        };

        transition.Animate(midAction, afterAction);
    }

    private void FinishMinigame(MGBase mg) {
        Singleton<PYUIController>.instance.Show<MinigameResultBarPopUp>();
    }
}
