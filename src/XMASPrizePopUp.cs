/*
 * Prize popup that reuses UpgradePopUp's behaviour unchanged, adding nothing.
 */
using UnityEngine;

public class XMASPrizePopUp : UpgradePopUp {

}
