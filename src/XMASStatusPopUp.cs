/*
 * Christmas status popup that lists four fixed player items and tracks whether any of them is
 * ready to collect. OnPreload builds one item per ID, subscribes each item to recompute the flag,
 * and computes the flag once. Setting isReadyToCollect notifies OnReadyToCollectChanged, which
 * XMASPanel uses for its "new" marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class XMASStatusPopUp : MISARENPopUp {

    public delegate void delegateOnReadyToCollectChanged(bool isReady);
    public delegateOnReadyToCollectChanged OnReadyToCollectChanged;

    public UIGrid grid;
    public List<XMASStatusPopUpItem> items = new List<XMASStatusPopUpItem>();

    [SerializeField]
    bool _isReadyToCollect;
    /// <summary>
    /// False until the first assignment, so the first set always notifies, even when the value is
    /// unchanged.
    /// </summary>
    bool isReady;
    public bool isReadyToCollect {
        get{
            return _isReadyToCollect;
        }
        set {
            if(_isReadyToCollect!=value || !isReady){
                isReady = true;
                _isReadyToCollect = value;
                if(OnReadyToCollectChanged!=null)OnReadyToCollectChanged(_isReadyToCollect);
            }
        }
    }

    public override void OnPreload ()
    {
        base.OnPreload ();
        List<PlayerItem> playerItems = new List<PlayerItem>();
        playerItems.Add(Singleton<PlayerItemManager>.instance.GetItem("COSTUME_19"));
        playerItems.Add(Singleton<PlayerItemManager>.instance.GetItem("DRUMMER_8"));
        playerItems.Add(Singleton<PlayerItemManager>.instance.GetItem("GUITARIST_8"));
        playerItems.Add(Singleton<PlayerItemManager>.instance.GetItem("KEYBOARDIST_8"));
        foreach(PlayerItem item in playerItems){
            XMASStatusPopUpItem newItem = Singleton<PYPrefabController>.instance.InstantiatePrefab("XMAS/XMASStatusPopUpItem", grid.gameObject).GetComponent<XMASStatusPopUpItem>();
            newItem.Load(item);
            newItem.OnReadyToCollectChanged += () => { UpdateIsReadyToCollect(); };
            items.Add(newItem);
        }
        UpdateIsReadyToCollect();
        grid.Reposition();
    }

    /// <summary>
    /// Stops at the first ready item, but each non-ready item before it sets the flag to false. So
    /// [not ready, ready] on a flag that was true notifies false, then true. With no items, nothing
    /// is set.
    /// </summary>
    void UpdateIsReadyToCollect(){
        foreach(XMASStatusPopUpItem item in items){
            if(item.isReadyToCollect){
                isReadyToCollect = true;
                break;
            }
            isReadyToCollect = false;
        }
    }

    
}
