using UnityEngine;
using UnityEngine.UI;

public class CashLabel : MonoBehaviour {
	Text label;

	// Use this for initialization
	void Start () {
		// Needs a Text component on the same GameObject.
		label = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The text is rebuilt every frame from the current values.
		label.text = "Cash Per Second: " + Macro.PriceString (Singleton<CurrencyManager>.instance.cps) +
		             "\nTotal Cash: " + Macro.PriceString (Singleton<CurrencyManager>.instance.cash) +
		             "\nTotal Premium: " + Macro.PriceString (Singleton<CurrencyManager>.instance.premium);
	}
}
