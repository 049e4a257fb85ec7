/*
 * Multiplies velocity by damping every physics step, slowing the atom toward rest.
 */
using UnityEngine;

public class UnusableNeutronController : AtomController
{
    public float damping = .95f;

    protected override void Awake()
    {
        base.Awake();
    }

    void FixedUpdate()
    {
        rb.velocity *= damping;
    }
}
