using System.Collections.Generic;

/// <summary>
/// Collectables reached one after the other. The set bonus is what the collected items of the set
/// pay together.
/// </summary>
public class CollectableSet {

	public string setName;
	public string bonusDescription;
	public List<Collectable> items = new List<Collectable>();

	public CollectableSet(string setName) {
		this.setName = setName;
	}

	public float bonusValue {
		get {
			float value = 0;
			foreach(Collectable c in items) {
				if(c.isCollected && c.bonus != null) value += c.bonus.value;
			}
			return value;
		}
	}
}
