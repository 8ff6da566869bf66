using UnityEngine;

/// <summary>
/// Overlay with no behavior beyond what MISARENOverlay provides.
/// </summary>
public class MainMenuOverlay : MISARENOverlay
{
}
