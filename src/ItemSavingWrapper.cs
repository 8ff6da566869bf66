using System;
using System.Collections.Generic;

// the saved values of one item (saved through ES2UserType_ItemSavingWrapper)
[Serializable]
public class ItemSavingWrapper {

	public Dictionary<string, string> items = new Dictionary<string, string>();

}
