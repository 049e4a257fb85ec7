/*
 * Flings the rigidbody when the mouse is released. The drag from press to release is reversed,
 * clamped per axis and applied as an impulse. While the button is held, the LineTrajectory on the
 * same object draws the drag.
 */
using UnityEngine;
using UnityEngine.Events;

public class DragAndFling : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Rigidbody2D rb;
    public Vector2 minPower;
    public Vector2 maxPower;
    public float power = 10.0f;

    LineTrajectory tl;
    Camera cam;
    Vector2 force;
    Vector3 startPoint;
    Vector3 endPoint;

    public UnityEvent onCollision;

    private void Start()
    {
        cam = Camera.main;
        // Must be on this GameObject; Update calls it on every held frame.
        tl = GetComponent<LineTrajectory>();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPoint = cam.ScreenToWorldPoint(Input.mousePosition);
            startPoint.z = 15;
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 currentPoint = cam.ScreenToWorldPoint(Input.mousePosition);
            currentPoint.z = 15;
            tl.RenderLine(startPoint, currentPoint);
        }

        if (Input.GetMouseButtonUp(0))
        {
            endPoint = cam.ScreenToWorldPoint(Input.mousePosition);
            endPoint.z = 15;
            // Start minus end points the fling away from the drag. For example, with min (-2,-2)
            // and max (2,2), a drag from (0,0) to (3,-1) gives (-3,1), which clamps to (-2,1);
            // with power 10 that is an impulse of (-20,10).
            force = new Vector2(Mathf.Clamp(startPoint.x - endPoint.x, minPower.x, maxPower.x), Mathf.Clamp(startPoint.y - endPoint.y, minPower.y, maxPower.y));
            rb.AddForce(force * power, ForceMode2D.Impulse);
            tl.EndLine();
        }

        // The sprite faces right while moving right, and left when still or moving left.
        spriteRenderer.flipX = rb.velocity.x > 0;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        onCollision.Invoke();
    }


}
