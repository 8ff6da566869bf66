using UnityEngine;

/// <summary>
/// A tip, event or promotion of the data tables: its bonus starts when the player takes it
/// (Activate); Skip lets it pass.
/// </summary>
public class GameEvent : RarityItem {

	public delegate void delegateOnActivate(GameEvent ge, float multiplier);
	public delegate void delegateOnSkip(GameEvent ge);

	public delegateOnActivate OnActivate;
	public delegateOnSkip OnSkip;

	public GameEventManager.GameEventType type;
	public Bonus bonus;
	public Requirement requirement;
	public string icon;
	public string title;
	public string description = string.Empty;

	// good news: no bonus, or one that takes nothing away
	public bool isPositive {
		get {
			return bonus == null || bonus.value >= 0;
		}
	}

	// takes the event: its bonus starts, scaled by multiplier
	public void Activate(float multiplier = 1.0f) {
		if(bonus != null) {
			bonus.Activate(multiplier);
		}
		if(OnActivate != null) {
			OnActivate(this, multiplier);
		}
	}

	public void Skip() {
		if(OnSkip != null) {
			OnSkip(this);
		}
	}
}
