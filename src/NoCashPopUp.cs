/*
 * Reuses the gem shortage pop-up unchanged under a separate type.
 */
using UnityEngine;

public class NoCashPopUp : NoGemPopUp {
	
}
