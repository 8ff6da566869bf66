/*
 * Drifts this object at a per-axis speed, optionally clamped to a box, bouncing off its faces by
 * flipping that axis's speed.
 */
using UnityEngine;

public class Move2D : MonoBehaviour {

    public Vector3 speed;
    
    public bool enableLimits = false;
    public Vector3 minLimit;
    public Vector3 maxLimit;
    public bool enableReverse;

    Vector3 targetPosition;

    void Update() {
        targetPosition = transform.localPosition + speed * Time.deltaTime;
        // The step is speed*dt further scaled by 2*dt: at 60 fps, speed 10 moves about 0.0056 per
        // frame.
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, 2f * Time.deltaTime);
        if (enableLimits) {
            Vector3 position = transform.localPosition;
            position.x = Mathf.Clamp(position.x, minLimit.x, maxLimit.x);
            position.y = Mathf.Clamp(position.y, minLimit.y, maxLimit.y);
            position.z = Mathf.Clamp(position.z, minLimit.z, maxLimit.z);

            // Should move backwards if we hit a limit
            if (enableReverse) {
                // Comparing with the not yet assigned transform reveals which axes the clamp
                // changed, so this must precede the assignment.
                if (position.x != transform.localPosition.x) {
                    speed.x *= -1;
                }
                if (position.y != transform.localPosition.y) {
                    speed.y *= -1;
                }
                if (position.z != transform.localPosition.z) {
                    speed.z *= -1;
                }
            }

            // Assign
            transform.localPosition = position;
        }
    }

}
