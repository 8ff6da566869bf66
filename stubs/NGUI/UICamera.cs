// Stand-in for NGUI's UICamera: the component on each UI camera, and the static event hub.
// There is no screen to raycast, so the host says what was touched.
//
// Host entry points (called by the host program, as NGUI's touch processing would):
//   UICamera.Press(GameObject target, bool pressed)
//       target.SendMessage("OnPress", pressed) (DontRequireReceiver).
//   a tap: Press(target, true), Press(target, false), then the host calls the static
//       UICamera.onClick delegate with the target and sends it OnClick (DontRequireReceiver).
//   UICamera.Notify(GameObject target, "OnDrag", Vector2 delta)
//       between the press and the release of a drag: each frame's move of the finger.
// A null target means nothing was hit: the messages go to UICamera.fallThrough (if set).
// The host decides what is hit (an active object whose collider is enabled, nothing when a
// blocker is in front); UIButton itself ignores OnClick while it is not isEnabled.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	/// <summary>Receives the events that hit nothing.</summary>
	public static GameObject fallThrough;

	/// <summary>Called with the clicked object before it gets OnClick.</summary>
	public static VoidDelegate onClick;

	/// <summary>Sends the event message to the object (when it is active).</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// host entry points

	/// <summary>Host entry: a touch goes down (pressed) or up on the target (null: nothing hit).</summary>
	public static void Press(GameObject target, bool pressed)
	{
		if (target == null) target = fallThrough;
		if (target == null) return;
		Notify(target, "OnPress", pressed);
	}
}
