/*
 * Lets the player steer a neutron while holding the mouse after clicking on it. A click inside
 * clickCollider only registers the neutron with NeutronHandler, which picks the candidate nearest
 * the cursor and calls SetControlling(true). A click elsewhere, or any release, gives up control.
 * While controlled, a force pulls the neutron toward the cursor, capped at maxSpeed. Every physics
 * step scales velocity by damping, and hitting a water molecule or barrier zeroes it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class NeutronController : AtomController
{
    public float initialSpeed = 20.0f;

    public float controlForce = 2.0f;

    public float maxSpeed = 10.0f;

    /// <summary>
    /// Multiplied into velocity every physics step: 0.95 leaves about 60% after ten steps.
    /// </summary>
    public float damping = 0.95f;

    private Vector2 moveDirection;

    private bool isPlayerControlling;
    private bool isMouseDown;

    private SpriteRenderer spriteRenderer;
    public Color uncontrolledColor;
    public Color controlledColor;

    public Collider2D neutronCollider;
    public Collider2D clickCollider;

    private bool tutorialDone;
    public UnityEvent onControlling;

    
    protected override void Awake()
    {
        base.Awake();

        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void SetControlling(bool controlling)
    {
        isPlayerControlling = controlling;
        // Captures the heading at the moment control changes hands.
        previousDirection = rb.velocity.normalized;

        spriteRenderer.color = controlling ? controlledColor : uncontrolledColor;
    }

    void Update()
    {

        if (GameManager.s == null || GameManager.s.gameState != GameState.Game)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            isMouseDown = true;
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (clickCollider.OverlapPoint(mouseWorldPos))
            {
                // A neutron already under control isn't registered again.
                if (!isPlayerControlling)
                {
                    NeutronHandler.singleton.AddNeutronToRange(this);
                }
            }
            else
            {
                // Clicking anywhere outside this neutron's click area gives up control of it.
                SetControlling(false);
            }
        }
        if(Input.GetMouseButtonUp(0))
        {
            SetControlling(false);
        }

        if (isPlayerControlling && isMouseDown)
        {

            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            moveDirection = (mouseWorldPos - transform.position).normalized;
            // moveDirection is a unit vector, so the pull has strength controlForce whatever the
            // cursor distance.
            rb.AddForce(moveDirection * controlForce);

            // onControlling fires only the first time this neutron is steered.
            if (!tutorialDone)
            {
                tutorialDone = true;
                onControlling.Invoke();
            }

            // Clamp the velocity to the maximum speed
            if (rb.velocity.magnitude > maxSpeed)
            {
                // Keeps the direction but caps the speed: a speed of 15 with maxSpeed 10 becomes
                // 10.
                rb.velocity = rb.velocity.normalized * maxSpeed;
            }
        }
    }

    void FixedUpdate()
    {

        rb.velocity *= damping;

    }
    
    public void Disappear()
    {

        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Check if we collided with a WaterMoleculeController
        if (collision.collider.GetComponent<WaterMoleculeController>() != null)
        {
            // Pause velocity when hitting a WaterMoleculeController
            rb.velocity = Vector3.zero;
            return;
        }

        // Check if we collided with a GameBarrier
        if (collision.collider.GetComponent<GameBarrier>() != null)
        {
            // Pause velocity when hitting a GameBarrier
            rb.velocity = Vector3.zero;
            return;
        }
    }
}
