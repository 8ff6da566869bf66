/*
 * Reuses the piggy bank pop-up's accept behavior under a separate type.
 */
using UnityEngine;

public class PiggyBankNoConnectionPopUp : PiggyBankPopUp {

}
