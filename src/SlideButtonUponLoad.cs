/*
 * On Start, places this object at startPosition and eases it toward endPosition each frame,
 * snapping once within 0.01 units.
 */
using UnityEngine;

public class SlideButtonUponLoad : MonoBehaviour
{
    public Vector3 startPosition = new Vector3(-200f, 0f, 0f);
    public Vector3 endPosition = new Vector3(0f, 0f, 0f);
    public float slideSpeed = 2.0f;
    public float damping = 5.0f;

    private bool isMoving;

    void Start()
    {
        transform.localPosition = startPosition;
        SlideButton();
    }
    
    void SlideButton()
    {
        isMoving = true;
    }

    void Update()
    {
        if (isMoving)
        {
            // Each frame covers deltaTime times damping of the remaining distance, about 8% at 60
            // fps with damping 5, so the motion slows near the end.
            transform.localPosition = Vector3.Lerp(transform.localPosition, endPosition, Time.deltaTime * damping);

            if (Vector3.Distance(transform.localPosition, endPosition) < 0.01f)
            {
                transform.localPosition = endPosition;
                isMoving = false;
            }
        }
    }
}
