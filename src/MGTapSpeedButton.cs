/*
 * Switches a button's look between pressed and unpressed by toggling only the unpressed object.
 * Press and UnPress return true only when the state actually changes, so a repeated call returns
 * false and leaves everything as it is.
 */
using System.Collections;
using UnityEngine;

public class MGTapSpeedButton : MonoBehaviour {
    public GameObject buttonPressed;
    public GameObject buttonUnpressed;

    private bool isPressed;

    public bool Press() {
        if(!isPressed) {
            isPressed = true;

            buttonUnpressed.gameObject.SetActive(!isPressed);

            return true;
        }
        return false;
    }

    public bool UnPress() {
        if(isPressed) {

            isPressed = false;

            buttonUnpressed.gameObject.SetActive(!isPressed);

            return true;
        }
        return false;
    }

    IEnumerator UnPressHelper() {
        float dt = 0.02f;
        yield return new WaitForSeconds(dt);
        buttonUnpressed.gameObject.SetActive(!isPressed);
    }
}
