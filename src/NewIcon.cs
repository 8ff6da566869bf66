/*
 * Every three seconds, starting almost at once, the gleam sprite snaps to x = -170 and tweens to x
 * = 170 over 0.3 seconds.
 */
using UnityEngine;

public class NewIcon : MonoBehaviour 
{

    public UISprite spriteGleam;
    
    private void Start()
    {
        InvokeRepeating("ShowHelper", 0.01f, 3f);
    }

    private void ShowHelper()
    {
        spriteGleam.transform.localPosition = new Vector3(-170f, 0, 0);
        TweenPosition.Begin(spriteGleam.gameObject, 0.3f, new Vector3(170f, 0, 0));
    }
}
