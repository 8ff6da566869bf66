/*
 * Sweeps a gleam sprite horizontally across a target sprite on a repeating timer. Animate first
 * scales the gleam to the target's height, then schedules AnimateHelper every repeatDelay seconds.
 */
using UnityEngine;

public class GleamAnimation : MonoBehaviour {
    public UISprite sprite;

    private float animationDuration;
    private float repeatDelay;
    private float animationDistance;

    private bool isAnimating;

    public void Animate(float animationDuration, float repeatDelay, UISprite theSprite) {
        // The scale factor is based on height only; a target 100 high and a gleam 50 high give sc
        // = 2, doubling both gleam dimensions.
        float sc = ((float)theSprite.height/(float)sprite.height);
        sprite.width = (int)(sc * sprite.width);
        sprite.height = (int)(sc * sprite.height);

        // Half of each width plus 10 keeps the gleam fully outside the target at both ends; a
        // 200-wide target and a 40-wide gleam give 130.
        animationDistance = (float)theSprite.width/2f + (float)sprite.width/2f + 10;
        this.animationDuration = animationDuration;
        InvokeRepeating("AnimateHelper",0.01f,repeatDelay);
    }

    private void AnimateHelper() {
        // Inactive objects skip the sweep, but the repeating invocation keeps firing.
        if(gameObject.activeInHierarchy) {
            sprite.transform.localPosition = new Vector3(-animationDistance,0,0);
            TweenPosition.Begin(sprite.gameObject, animationDuration, new Vector3(animationDistance,0,0));
        }
    }
}
