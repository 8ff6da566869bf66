/*
 * Holds one minigame's text, icon names, music, bpm, duration in seconds, type and highscore, all
 * filled from the MiniGames CSV.
 */
using UnityEngine;

public class MGItem : Item {
    public string title;
    public string description;
    public string introduction;
    public string icon;
    public string iconEventButton;
    public string iconEntry;
    public string iconInstruction;
    public int bpm;
    public string music;
    public float duration;
    public MGManager.MGType type;
    public float highscore;
}
