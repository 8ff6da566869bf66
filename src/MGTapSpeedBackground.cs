/*
 * Holds the tap minigame's on-air, countdown, score and arrow components.
 */
using UnityEngine;

public class MGTapSpeedBackground : MonoBehaviour
{
    public MGTapSpeedOnAir air;
    public MGTapSpeedCounter counter;
    public MGTapSpeedScoreDisplay score;
    public MGTapSpeedArrows arrows;
}
