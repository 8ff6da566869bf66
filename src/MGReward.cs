using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Reward entry with an icon group, a percentage threshold and bonuses; bonus returns the first
/// bonus or null.
/// </summary>
public class MGReward : RarityItem {

    public string icon;

    public Bonus bonus {
        get {
            if(bonuses.Count > 0) {
                return bonuses[0];
            }

            return null;

        }
    }

    [SerializeField] public List<Bonus> bonuses = new List<Bonus>();

    public float percentage;
}
