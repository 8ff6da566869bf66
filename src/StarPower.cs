using UnityEngine;

/// <summary>
/// One career goal: a requirement to meet and the bonus it pays once collected.
/// </summary>
public class StarPower : Item {

	public string icon;
	public Requirement requirement;
	public Bonus bonus;

	// the reward was taken
	public bool isCollected = false;

	// complete, reward not taken yet
	public bool isRewardPresent {
		get {
			return requirement != null && requirement.isComplete && !isCollected;
		}
	}
}
