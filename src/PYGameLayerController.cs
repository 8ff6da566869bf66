/*
 * Sets up the NGUI layer stack in Awake. For each PYGameLayerType it finds a child named Layer
 * plus the type name, attaches a PYGameLayer holding that layer's Unity layer number, camera,
 * UICamera and UIPanel, and orders panels and cameras by the enum value. It then creates one
 * UIAnchor per side under an Anchors object, all using the Overlay camera; the corner anchors give
 * the visible screen size and the offscreen amounts. Other code moves GameObjects onto a layer
 * with SetGameObjectToLayer, gets a lazily created touch-blocking panel per layer from GetPanel,
 * and switches layers' cameras and input on or off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PYGameLayerController : Singleton<PYGameLayerController> {

    /// <summary>
    /// Design resolution taken from UIRoot's manual width and height in Awake; GetPanel scales the
    /// blocking panels to it.
    /// </summary>
    public Vector2 screenSize;

    // Anchors
    public Dictionary<UIAnchor.Side, UIAnchor> anchors = new Dictionary<UIAnchor.Side, UIAnchor>();

    // Layer (ex.BG, MainGame, UI)
    public Dictionary<PYGameLayerType, PYGameLayer> gameLayers = new Dictionary<PYGameLayerType, PYGameLayer>();

    // Fullscreen panels to block touch at a lower layer
    public Dictionary<PYGameLayerType, ETCPanel> gamePanels = new Dictionary<PYGameLayerType, ETCPanel>();

    /// <summary>
    /// The values double as the depth of each layer's UIPanel and Camera, so later entries draw
    /// above earlier ones and TouchBlocker sits above all of them. Each name must match both a
    /// Unity layer name and a child named Layer followed by that name.
    /// </summary>
    public enum PYGameLayerType
    {
        Default = -50,
        AnimationBG = -49,
        Game = -48,
        AnimationMG = -47,
        Minigame = -46,
        Overlay = -45,
        PopUp = -44,
        PullUp = -43,
        AnimationFG = -42,
        Tutorial = -41,

        TouchBlocker = 30,
    }

	// 세로 현재 화면 크기
    public Vector2 deviceScreenSize
    {
        get
        {
            // Measured between the corner anchors in local coordinates, so it reflects the area
            // the anchors reach rather than screenSize.
            UIAnchor bottomLeft = anchors[UIAnchor.Side.BottomLeft];
            UIAnchor topRight = anchors[UIAnchor.Side.TopRight];

            return new Vector2(
                topRight.transform.localPosition.x - bottomLeft.transform.localPosition.x,
                topRight.transform.localPosition.y - bottomLeft.transform.localPosition.y);
        }
    }

	// Width/Height
    public float aspectRatio
    {
        get
        {
            var size = deviceScreenSize;
            // Example: a 720 by 1280 size gives 0.5625.
            return size.x / size.y;
        }
    }

	// 수평, 수직 중 화면에서 밀린 위젯의 Offset
    public Vector2 GetOffscreenAmount(UIWidget widget)
    {
        var corners = widget.worldCorners;
        var min = corners[0]; // bottom left
        var max = corners[2]; // lop right

        var bottomLeft = anchors[UIAnchor.Side.BottomLeft];
        var topRight = anchors[UIAnchor.Side.TopRight];

        // Each side counts only the overhang past its anchor, and a negative value clamps to 0.
        // For example, a widget from x -400 to 300 with anchors at -360 and 360 gives 40
        // horizontally.
        float left = Mathf.Clamp(bottomLeft.transform.position.x - min.x, 0, float.MaxValue);
        float right = Mathf.Clamp(max.x - topRight.transform.position.x, 0, float.MaxValue);

        float bottom = Mathf.Clamp(bottomLeft.transform.position.y - min.y, 0, float.MaxValue);
        float top = Mathf.Clamp(max.y - topRight.transform.position.y, 0, float.MaxValue);

        return new Vector2(left + right, bottom + top);
    }

    public ETCPanel GetPanel(PYGameLayerType type)
    {
        if (!gamePanels.ContainsKey(type))
        {
            // Created once per layer and cached, so later calls return the same panel.
            ETCPanel panel = Singleton<PYPrefabController>.instance.InstantiatePrefab("UIOther/LayerPanel", null, true).GetComponent<ETCPanel>();
            SetGameObjectToLayer(panel.gameObject, type);
            panel.transform.localScale = new Vector3(screenSize.x, screenSize.y, 1);

            gamePanels[type] = panel;
        }
        return gamePanels[type];
    }

    public override void Awake()
    {
        base.Awake();

        screenSize = new Vector2(GetComponent<UIRoot>().manualWidth, GetComponent<UIRoot>().manualHeight);

        foreach (var gameLayer in PYUtil.GetEnumArray<PYGameLayerType>())
        {
            var layerNum = LayerMask.NameToLayer(gameLayer.ToString());
            var cam = NGUITools.FindCameraForLayer(layerNum);
            var camTransform = gameObject.transform.FindChild("Layer" + gameLayer.ToString());
            // A missing child is logged and skipped, leaving no entry for that type, so
            // GetLayer(type) then throws KeyNotFoundException for it.
            if (camTransform == null)
            {
                Debug.LogError("Layer Not Found: " + gameLayer.ToString());
                continue;
            }

            var camNode = camTransform.gameObject.AddComponent<PYGameLayer>();
            camNode.layer = layerNum;
            camNode.cam = cam;
            // Stays null if no camera renders that layer.
            camNode.uicam = camNode.cam != null ? camNode.cam.GetComponent<UICamera>() : null;
            camNode.panel = camTransform.GetComponent<UIPanel>();

            camNode.type = gameLayer;
            gameLayers[gameLayer] = camNode;

            if (camNode.panel != null)
            {
                camNode.panel.depth = (int)gameLayer;
            }

            if (camNode.cam != null)
            {
                camNode.cam.depth = (int)gameLayer;
            }
        }

        // Built after the layer loop because each anchor takes the Overlay layer's camera.
        var anchorHolder = new GameObject("Anchors");
        anchorHolder.transform.SetParent(gameObject.transform, false);
        anchorHolder.transform.SetAsFirstSibling();

        foreach (var anchorSide in PYUtil.GetEnumArray<UIAnchor.Side>())
        {
            var anchorObj = new GameObject("Anchor" + anchorSide.ToString());
            anchorObj.transform.SetParent(anchorHolder.transform, false);

            var anchor = anchorObj.AddComponent<UIAnchor>();
            anchor.side = anchorSide;
            anchor.uiCamera = GetLayer(PYGameLayerType.Overlay).cam;

            anchors[anchorSide] = anchor;
        }
    }

    public PYGameLayer GetLayer(PYGameLayerType type)
    {
        return gameLayers[type];
    }

    /// <summary>
    /// Linear search by Unity layer number; returns null when no configured layer uses that number.
    /// </summary>
    public PYGameLayer GetLayer(int layer)
    {
        foreach (var camNode in gameLayers.Values)
        {
            if (camNode.layer == layer)
                return camNode;
        }
        return null;
    }

    public PYGameLayer SetGameObjectToLayer(GameObject obj, PYGameLayerType type)
    {
        var layer = PYGameLayerController.instance.GetLayer(type);

        // An object already parented to the layer is returned unchanged, and its children's layers
        // are left as they are.
        if (obj.transform.parent == null || obj.transform.parent != layer.gameObject.transform)
        {
            var childObjects = obj.GetChildren(true);
            foreach (var childObj in childObjects)
            {
                childObj.layer = layer.layer;
            }
            obj.layer = layer.layer;

            // Reparenting keeps the world position, then local scale is reset to one. Widgets are
            // told their parent changed so NGUI recomputes them.
            obj.transform.SetParent(layer.gameObject.transform, true);
            obj.transform.localScale = Vector3.one;

            var components = Macro.GetComponents<UIWidget>(obj);
            foreach (var component in components)
            {
                component.ParentHasChanged();
            }
        }
        return layer;
    }

    /// <summary>
    /// uicam handles input and cam handles rendering; the GameObject itself is toggled only when
    /// setActive is true.
    /// </summary>
    public void SetLayerEnabled(PYGameLayerType layer, bool enabled, bool setActive = false)
    {
        var camNode = gameLayers[layer];
        if (camNode.uicam != null)
        {
            camNode.uicam.enabled = enabled;
        }

        if (camNode.cam != null)
        {
            camNode.cam.enabled = enabled;
        }

        if (camNode.gameObject != null && setActive)
        {
            camNode.gameObject.SetActive(enabled);
        }
    }

    public void SetLayersEnabled(bool enabled, PYGameLayerType[] layers)
    {
        foreach (var layer in layers)
        {
            // setActive stays false here, so the layer GameObjects remain active.
            SetLayerEnabled(layer, enabled);
        }
    }

    public void SetAllLayersEnabled(bool enabled, bool setActive = false, List<PYGameLayerType> excludingLayers = null)
    {
        foreach (var camNode in gameLayers.Values)
        {
            // A null list excludes nothing.
            if (excludingLayers == null || (excludingLayers != null && !excludingLayers.Contains(camNode.type)))
                SetLayerEnabled(camNode.type, enabled, setActive);
        }
    }
}

/// <summary>
/// Per-layer record filled in by PYGameLayerController.Awake; cam, uicam and panel may be null.
/// </summary>
public class PYGameLayer : MonoBehaviour
{
    public PYGameLayerController.PYGameLayerType type;
    public int layer;
    public Camera cam;
    public UICamera uicam;
    public UIPanel panel;
}
