using System;

// a price: an amount of one currency
[Serializable]
public class CurrencyItem {

	public CurrencyManager.CurrencyType type;
	public double value;

}
