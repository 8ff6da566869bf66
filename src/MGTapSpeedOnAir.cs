/*
 * Fades the on object to full or zero alpha over 0.3 s, and starts off-air.
 */
using UnityEngine;

public class MGTapSpeedOnAir : MonoBehaviour {
    public GameObject on;
    public GameObject off;

    void Start() {
        SwitchState(false);
    }

    public void SwitchState(bool isOnAir) {
        TweenAlpha.Begin(on.gameObject, 0.3f, (isOnAir)?1f:0f);
    }
}
