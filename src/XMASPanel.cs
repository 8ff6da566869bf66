/*
 * On-screen button for the Christmas status popup, showing a gleaming "new" sprite whenever the
 * popup reports something ready to collect. Start subscribes to the popup's change event and
 * applies its current state once. OpenStatus opens the popup unless it is already current on the
 * popup layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class XMASPanel : MonoBehaviour {

    public XMASStatusPopUp popUp;
    public UIButton buttonOpen;
    public UISprite spriteNew;

	// Use this for initialization
	void Start () {
        popUp = Singleton<PYUIController>.instance.Get<XMASStatusPopUp>();
        popUp.OnReadyToCollectChanged += OnReadyToCollectChanged;

        UIPanel gleamPanel = SingletonPersistant<PYAnimationFramework>.instance.AddGleam(spriteNew);
        SingletonPersistant<PYAnimationFramework>.instance.AddAnimatorAnimation(gleamPanel.gameObject, "ButtonEvent");
        // Applies the current state now, since the event reports only later changes.
        OnReadyToCollectChanged(popUp.isReadyToCollect);
	}

    void OnReadyToCollectChanged(bool isReady){
        if(isReady){
            ShowNew();
        } else {
            HideNew();
        }
    }

	void ShowNew(){
        spriteNew.gameObject.SetActive (true);
	}

	void HideNew(){
        spriteNew.gameObject.SetActive (false);
	}

    public void OpenStatus(){
        bool isShown = Singleton<PYUIController>.instance.GetCurrent(Constants.UI_LAYER_POPUP)==popUp.gameObject;
        if(!isShown)Singleton<PYUIController>.instance.Show<XMASStatusPopUp>();
    }

    /// <summary>
    /// Collects the bonus type of each item whose state is VALID, keeping duplicates. It reads the
    /// panel held by SeasonalController rather than this panel's own popUp.
    /// </summary>
    public List<BonusManager.BonusType> GetValidBonusTypes(){
        List<BonusManager.BonusType> list = new List<BonusManager.BonusType>();
        foreach(XMASStatusPopUpItem item in Singleton<SeasonalController>.instance.xmasPanel.popUp.items){
            if(item.state==XMASStatusPopUpItem.XMASStatusPopUpItemState.VALID){
                list.Add(Singleton<CurrencyManager>.instance.GetBonusType(item.item.currencyItem.type));
            }
        }
        return list;
    }
}
