/*
 * Wraps an NGUI UIScrollView with a UIGrid and child centering so items can be queued in or out
 * and the view snaps to an item after a drag. Awake tunes the scroll view, hooks its events and
 * builds the grid from an "Items" child that holds an "Item" template. AddItem and RemoveItem only
 * queue work, which Update applies before checking which item is centred. dragState follows the
 * drag events so momentum recentering happens only after a release, and OnRecenter reports each
 * newly centred object.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPYScrollView : MonoBehaviour {
    
    public UIScrollView scrollView;

    [SerializeField]
    float _centerMomentumThreshold = 0.00001f;
    [SerializeField]
    float _centerSpringStrength = 30;
    [SerializeField]
    float _dampenStrength = 2;
    [SerializeField]
    float _springStrength = 8;
    [SerializeField]
    float _momentumAmount = 40;
    [SerializeField]
    UIScrollView.DragEffect _dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
    [SerializeField]
    bool _isHorizontal = true;

    /// <summary>
    /// Template sprite size, used for the grid cell size along the scroll axis.
    /// </summary>
    float itemHeight;
    float itemWidth;
    Transform t_items;
    Transform t_item;
    /// <summary>
    /// Last object reported through OnRecenter by Update, so each change is reported once.
    /// </summary>
    GameObject centeredObject;

    Vector3 defaultPosition;

    public bool recenterOnStopMove = true;

    #region Getters/Setters

    public float centerMomentumThreshold {
        get { return _centerMomentumThreshold; }
        set { _centerMomentumThreshold = value; }
    }
    public float centerSpringStrength {
        get { return _centerSpringStrength; }
        set { _centerSpringStrength = value; }
    }
    public float dampenStrength {
        get { return _dampenStrength; }
        set { _dampenStrength = value; }
    }
    public float springStrength {
        get { return _springStrength; }
        set { _springStrength = value; }
    }
    /// <summary>
    /// The momentumAmount, dragEffect and isHorizontal setters forward their value to scrollView at
    /// once and need it assigned; the other setters only store.
    /// </summary>
    public float momentumAmount {
        get { return _momentumAmount; }
        set { 
            _momentumAmount = value;
            scrollView.momentumAmount = _momentumAmount;
        }
    }
    public UIScrollView.DragEffect dragEffect {
        get { return _dragEffect; }
        set { 
            _dragEffect = value;
            scrollView.dragEffect = _dragEffect;
        }
    }
    public bool isHorizontal {
        get { return _isHorizontal; }
        set {
            _isHorizontal = value;
            scrollView.movement =  _isHorizontal ? UIScrollView.Movement.Horizontal : UIScrollView.Movement.Vertical;
        }
    }

    #endregion

    void Awake() {
        scrollView = GetComponent<UIScrollView>();
        // GetComponentInChildren also searches this object itself and takes the first
        // UICenterOnChild found.
        scrollView.centerOnChild = GetComponentInChildren<UICenterOnChild>();

        defaultPosition = transform.localPosition;

        // These assignments replace the inspector values of the five fields; momentumAmount's
        // setter relies on scrollView fetched above.
        centerMomentumThreshold = 0.0001f;
        centerSpringStrength = 20;
        dampenStrength = 4;
        springStrength = 8;
        momentumAmount = 50;

        items = new List<GameObject>();
        // Requires a child named "Items" holding a template child named "Item"; either missing
        // makes the following calls fail.
        t_items = transform.FindChild("Items");
        t_item = t_items.FindChild("Item");

        itemHeight = t_item.GetComponent<UISprite>().height;
        itemWidth = t_item.GetComponent<UISprite>().width;
       
        scrollView.movement = isHorizontal ? UIScrollView.Movement.Horizontal : UIScrollView.Movement.Vertical;
        scrollView.dampenStrength = dampenStrength;
        scrollView.momentumAmount = momentumAmount;
        scrollView.dragEffect = dragEffect;
        scrollView.centerOnChild.springStrength = centerSpringStrength;
        scrollView.smoothDragStart = true;

        // After a release, once squared momentum drops below the threshold (0.0001 means speed
        // under 0.01), scrolling stops and the view snaps to an item instead of coasting.
        scrollView.onMomentumMove += delegate() {
            if (recenterOnStopMove && scrollView.centerOnChild != null && scrollView.centerOnChild.enabled && dragState == DragState.dragMove) {
                if (scrollView.currentMomentum.sqrMagnitude < centerMomentumThreshold) {
                    scrollView.StopScroll();
                    scrollView.centerOnChild.Recenter(true);
                }
            }
        };
        // Press-drag sets dragStart, release sets dragMove, coming to rest sets dragStop.
        scrollView.onDragStarted += delegate() {
            dragState = DragState.dragStart;
        };
        scrollView.onDragFinished += delegate() {
            dragState = DragState.dragMove;
        };
        scrollView.onStoppedMoving += delegate() {
            dragState = DragState.dragStop;
            if (recenterOnStopMove && scrollView.centerOnChild != null && scrollView.centerOnChild.enabled) {
                scrollView.centerOnChild.Recenter(true);
            }
        };
        
        // The grid spaces items 2 units apart along the scroll axis; a 100-wide item gives
        // cellWidth 102.
        grid = t_items.gameObject.AddComponent<UIGrid>();
        // Set this up in inspector for more control
        if (isHorizontal) {
            grid.cellWidth = itemWidth + 2;
        }
        else {
            grid.cellHeight = itemHeight + 2;
        }
        grid.arrangement = isHorizontal ? UIGrid.Arrangement.Horizontal : UIGrid.Arrangement.Vertical;
        // Hidden containers take no grid slot, so items shown or hidden close up without gaps.
        grid.hideInactive = true;
        grid.animateSmoothly = true;
    }

    void Start() {
        // Reset Position
        if (!isHorizontal) {
           scrollView.ResetPosition();
        }
    }

    // Items

    [SerializeField]
	public List<GameObject> items;
    /// <summary>
    /// Containers queued by RemoveItem and AddItem, applied at the start of the next Update.
    /// </summary>
    List<GameObject> toRemove = new List<GameObject>();
    List<GameObject> toAdd = new List<GameObject>();

    public UIGrid grid;
    public enum DragState { dragStart, dragMove, dragStop };
    public DragState dragState;
    
    // Methods

    public void AddItem(GameObject obj) {
        // The template is activated only while cloning so the clone starts active, then hidden
        // again.
        t_item.gameObject.SetActive(true);
        GameObject gObj = Instantiate(t_item.gameObject) as GameObject;
        gObj.transform.SetParent(grid.transform, false);
        gObj.transform.localPosition = Vector3.zero;

        // The caller's object becomes the content of a new container, centred in it.
        obj.transform.SetParent(gObj.transform, false);
        obj.transform.localPosition = Vector3.zero;
        t_item.gameObject.SetActive(false);
        
        toAdd.Add(gObj);
    }

    public void RemoveItem(GameObject obj) {
        // The object (not the parent) should be passed in.
        GameObject gObj = obj.transform.parent.gameObject;
        toRemove.Add(gObj);
    }

    void flushAddedAndRemovedItems() {
        if (toRemove.Count > 0) {
            foreach (var gObj in toRemove) {
                items.Remove(gObj);
                // Destroy takes effect at frame end, so deactivating first keeps Reposition, which
                // skips inactive children, from laying out the doomed containers.
                gObj.SetActive(false);
                Destroy(gObj);
            }
            toRemove.Clear();
            grid.Reposition();
        }
        if (toAdd.Count > 0) {
            foreach (var gObj in toAdd) {
                items.Add(gObj);
            }
            toAdd.Clear();
            grid.Reposition();
        }
    }
    
    /// <summary>
    /// Resetting to dragStop keeps a momentum callback from recentering until the next release.
    /// </summary>
    void OnDisable() {
        scrollView.StopScroll();
        dragState = DragState.dragStop;
    }

    /// <summary>
    /// Restores the position captured in Awake and scrolls back to the start of the content.
    /// </summary>
    public void ResetPosition() {
        transform.localPosition = defaultPosition;
        scrollView.SetDragAmount(0, 0, true);
    }

    /// <summary>
    /// Takes the first active container in items order; items queued this frame are not yet in the
    /// list.
    /// </summary>
    public void CenterOnFirstItem() {
        if (items.Count > 0) {
            foreach (var item in items) {
                if (item.activeSelf) {
                    CenterOn(item);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Ignores null objects, objects queued for removal, or a missing or disabled centerOnChild;
    /// otherwise centres and notifies.
    /// </summary>
    public void CenterOn(GameObject obj) {
        if (scrollView.centerOnChild != null && scrollView.centerOnChild.enabled && obj != null && !toRemove.Contains(obj)) {
            scrollView.centerOnChild.CenterOn(obj.transform);
            if (OnRecenter != null) {
                OnRecenter(obj);
            }
        }
    }

    public delegate void delegateOnRecenter(GameObject centeredObject);
    public delegateOnRecenter OnRecenter;
    
    /// <summary>
    /// Flushes queues first so items reflects this frame's adds and removes, then reports a newly
    /// centred object only when it differs from centeredObject.
    /// </summary>
    void Update() {
        flushAddedAndRemovedItems();
        
        // Check for re-centered
        if (OnRecenter != null && items.Count > 0 && scrollView.centerOnChild != null && scrollView.centerOnChild.enabled) {
            GameObject centered = scrollView.centerOnChild.Recenter(false);
            if (centered != null) {
                GameObject chosen = centered.gameObject;
                if (chosen != centeredObject && !toRemove.Contains(chosen)) {
                    centeredObject = chosen;
                    if (OnRecenter != null) {
                        OnRecenter(centeredObject);
                    }
                }
            }
        }
    }

}
