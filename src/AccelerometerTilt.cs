/*
 * Eases this object's local position and rotation toward offsets scaled by the device's sideways
 * (x) acceleration, measured from the pose it had at Start.
 */
using UnityEngine;

// Tilt based on accelerometer
public class AccelerometerTilt : MonoBehaviour {

    public Vector3 amount;
    public Vector3 rotateAmount;

    public Vector3 accelerationReading;
    Vector3 defaultPosition;
    Vector3 defaultRotation;

    void Start() {
        defaultPosition = transform.localPosition;
        defaultRotation = transform.localEulerAngles;
    }
    void Update() {
        accelerationReading = Input.acceleration;
        // A factor of 2*deltaTime closes about 3% of the remaining gap per frame at 60 fps.
        transform.localPosition = Vector3.Lerp(transform.localPosition, defaultPosition + amount * accelerationReading.x, 2f * Time.deltaTime);
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(defaultRotation + rotateAmount * accelerationReading.x), 2f * Time.deltaTime);
    }

}
