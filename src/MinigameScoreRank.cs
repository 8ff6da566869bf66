/*
 * One reward marker on the result bar, which switches between off and on sprites and fades a
 * highlight circle. Reset, which also runs at Start, shows the off sprite with the circle
 * invisible. Highlight fades the circle in, and HighlightSprite swaps to the on sprite with a
 * bounce.
 */
using UnityEngine;

public class MinigameScoreRank : MonoBehaviour {

	public UISprite spriteOn;
	public UISprite spriteOff;
	public UITexture circleOn;
    public UISprite circleOff;

    public void SetSpriteName(string spriteName){
        spriteOn.spriteName = spriteName + "_on";
        spriteOff.spriteName = spriteName + "_off";
        // The object name is the reward key that the result popup later claims.
        this.name = spriteName;
        spriteOn.MakePixelPerfect();
        spriteOff.MakePixelPerfect();
    }

    public void Highlight(){
        TweenAlpha.Begin(circleOn.gameObject, .3f, 1);
    }

    public void UnHighlight(){
    }

    public void HighlightSprite(){
        spriteOn.gameObject.SetActive(true);
        spriteOff.gameObject.SetActive(false);
        SingletonPersistant<PYAnimationFramework>.instance.Bounce(spriteOn.gameObject, .3f, Vector3.one * 1.5f, Vector3.one, 1);
    }

    public void Reset(){
        spriteOn.gameObject.SetActive(false);
        spriteOff.gameObject.SetActive(true);

        circleOn.gameObject.SetActive(true);
        circleOff.gameObject.SetActive(true);

        // A zero duration sets the alpha to 0 at once.
        TweenAlpha.Begin(circleOn.gameObject, 0, 0);
    }

    void Start(){
        Reset();
    }
}
