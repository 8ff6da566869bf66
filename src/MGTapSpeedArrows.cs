/*
 * Shows the first child arrow for upward band changes and the second for downward ones, in child
 * order.
 */
using UnityEngine;

public class MGTapSpeedArrows : MonoBehaviour
{
    public MGTapSpeedArrow[] arrows;

    void Start() {
        arrows = transform.GetComponentsInChildren<MGTapSpeedArrow>();
    }

    public void ShowDirection(bool isUp, float dt) {
        if (isUp) {
            arrows[0].Show(dt);
        } else {
            arrows[1].Show(dt);
        }
    }
}
