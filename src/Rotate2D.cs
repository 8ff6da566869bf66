/*
 * Spins this object about its local z axis at speed degrees per second.
 */
using UnityEngine;

public class Rotate2D : MonoBehaviour {

    public float speed;
    
    void Update() {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed * Time.deltaTime);
    }

}
