/*
 * Gives a Rigidbody2D atom its velocity by dividing a direction vector by mass, so (4,0) at mass 2
 * moves at (2,0), and keeps the unit direction for subclasses.
 */
using UnityEngine;

public class AtomController : MonoBehaviour
{
    protected Rigidbody2D rb;
    protected Vector2 previousDirection;
    
    protected virtual void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void SetDirection(Vector2 newDirection) {
        if (rb == null) {
            rb = GetComponent<Rigidbody2D>();
        }
        previousDirection = newDirection.normalized;
        rb.velocity = newDirection / rb.mass;
    }
}
