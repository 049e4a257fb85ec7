/*
 * Eases the camera toward a target each frame and back toward its starting position when the
 * target is cleared.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    Vector3 initialPosition;
    [SerializeField] public Transform target;     // Object to follow
    [SerializeField] float smoothSpeed = 0.125f; // Smooth follow speed

    void Start() {
        initialPosition = transform.position;
    }

    void Update()
    {
        if (target != null)
        {
            // A fixed fraction per frame, not scaled by time: 0.125 closes an eighth of the
            // remaining gap each frame.
            Vector3 smoothedPosition = Vector3.Lerp(transform.position, target.position, smoothSpeed);
            transform.position = smoothedPosition;
        }
        else {
            if (transform.position != initialPosition) {
                Vector3 smoothedPosition = Vector3.Lerp(transform.position, initialPosition, smoothSpeed);
                transform.position = smoothedPosition;
            }
        }
    }

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }
}
