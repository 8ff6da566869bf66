/*
 * One scheduled band: its start time in elapsed seconds and its three bounds.
 */
using UnityEngine;

public class MGTapSpeedZoneData {
    public float time;
    public float[] zones;
}
