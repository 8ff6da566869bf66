/*
 * A Player that equips the second guitar item at start and chooses animation names. The integer
 * Random.Range(1,3) excludes its maximum, so it yields suffix 1 or 2.
 */
using UnityEngine;

public class MGTapSpeedPlayer : Player {
    protected override void Start() {
        base.Start();
        SetInstrument(PlayerItemManager.instance.GetItemsForType(PlayerItemManager.PlayerItemType.Guitar)[1]);
    }

    protected override void Boost() {
        animationName = "boost_" + UnityEngine.Random.Range(1,3);
    }

    protected override void Idle() {
        animationName = "idle";
    }

    protected override void Play() {
        animationName = "play_" + UnityEngine.Random.Range(1,3);
    }
}
