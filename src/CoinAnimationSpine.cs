/*
 * Reports a mouse or touch press landing on this object's 2D collider through OnCoinTapped. Each
 * frame with a new press, the screen position is turned into a world point and tested with a
 * physics overlap query.
 */
using UnityEngine;

public class CoinAnimationSpine : SpineObject {
    public delegate void delegateOnCoinTapped(CoinAnimationSpine anim);

    public delegateOnCoinTapped OnCoinTapped;

    private void Update() {
        if(Input.GetMouseButtonDown(0)) {
            var realPos = Camera.main.ScreenToWorldPoint(Input.mousePosition); // grab the world position from screen pos
            Vector2 worldpos = new Vector2(realPos.x, realPos.y); // change to a vector2
            // The tap counts only when the single collider that OverlapPoint returns is this one,
            // so another collider at the same point can take the tap.
            if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(worldpos))
            {
                OnTap();
            }
        }
    }

    private void OnTap() {
        if(OnCoinTapped != null) {
            OnCoinTapped(this);
        }
    }
}
