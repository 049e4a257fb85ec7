/*
 * When a neutron hits faster than velocityThreshold, the atom explodes once: it spawns the
 * spawnOnExplode prefabs fanned around its up direction and asks the GameManager to slow down. It
 * then drops its collider and rigidbody, waits for the frame's end, launches the spawned atoms,
 * adds radiatedEnergy, flashes to white, fades out and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UranAtomControl : AtomController
{
    public float velocityThreshold;
    public float spawnSpeed;
    public float spawnRadius;
    [SerializeField] public float rotationSpeed = 40;
    public float angleDifference;
    public List<GameObject> spawnOnExplode;

    private bool exploded = false;

    public float radiatedEnergy;

    public GameObject explosionParticlesPrefabBlue;
    public GameObject explosionParticlesPrefabRed;

    // Start is called before the first frame update
    void Start()
    {
        // Scales the speed by a random factor from 0.5 to 1 and gives it a random sign, so atoms
        // spin at varied rates in either direction.
        rotationSpeed = rotationSpeed * Random.Range(0.5f, 1) * Mathf.Sign(Random.value - 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The collider lives until the delayed destroy takes effect, so further neutron hits could
        // arrive before then; this flag limits the atom to a single explosion.
        if (exploded) return; // Exit early if already exploded
        var neutron = collision.collider.GetComponent<NeutronController>();
        if (neutron != null)
        {
            // Only the relative speed counts, so a slow neutron bounces off and stays.
            if (velocityThreshold < collision.relativeVelocity.magnitude)
            {
                // Explode the URAN atom
                Explode(collision.relativeVelocity);
                neutron.Disappear(); // This will trigger the Disappear method on the neutron
            }
        }
    }

    private void Explode(Vector2 relativeVelocity)
    {
        exploded = true;
        // Instantiate the new objects
        List<AtomController> targetObjects = new List<AtomController>();
        List<Vector2> targetVelocities = new List<Vector2>();
        for (int i = 0; i < spawnOnExplode.Count; i++)
        {
            GameObject o = GameObject.Instantiate(spawnOnExplode[i]);

            // Alternates sides around transform.up: for i = 0, 1, 2, 3, 4 the angle is 0, +d, -d,
            // +2d, -2d with d = angleDifference.
            float multi = i % 2 == 0 ? -1 : 1;
            float angle = Mathf.Ceil(i * 0.5f) * angleDifference * multi;
            Vector3 newDir = Quaternion.Euler(new Vector3(0, 0, angle)) * transform.up;
            // Each spawn sits spawnRadius out along its own direction.
            o.transform.position = transform.position + newDir * spawnRadius;

            targetObjects.Add(o.GetComponent<AtomController>());
            // Both lists stay index-aligned, and DelayExplode pairs them by index.
            targetVelocities.Add(newDir * spawnSpeed);
        }

        GameManager.s.ForceToSlowDown();

        // Delayed Explode
        StartCoroutine(DelayExplode(targetObjects, targetVelocities));
    }

    IEnumerator DelayExplode(List<AtomController> atoms, List<Vector2> velocities)
    {
        Destroy(GetComponent<CircleCollider2D>());
        Destroy(GetComponent<Rigidbody2D>());

        // The spawned atoms get their velocities only after this frame ends.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < atoms.Count; i++)
        {
            atoms[i].SetDirection(velocities[i]);
        }

        GameManager.s.AddEnergy(radiatedEnergy);
        StartCoroutine(ExplodeAnimation());
    }

    IEnumerator ExplodeAnimation()
    {
        Instantiate(explosionParticlesPrefabBlue, transform.position, transform.rotation);

        Instantiate(explosionParticlesPrefabRed, transform.position, transform.rotation);
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        Color prevColor = spriteRenderer.color;
        Color explodeColor = Color.white;
        Color fadeColor = new Color(prevColor.r, prevColor.g, prevColor.b, 0);

        Vector3 prevLocalScale = transform.localScale;
        // Both scale targets equal the current scale, so the Lerps below leave the size unchanged.
        Vector3 explodeScale = prevLocalScale * 1f;
        Vector3 fadeScale = prevLocalScale * 1f;

        // A 0.01 s flash to white, then a 0.1 s fade to transparent in the original tint.
        float explodeTime = .01f;
        float fadeoutTime = .1f;
        float t = explodeTime;
        while (t > 0)
        {
            // v runs from 0 toward 1 as t counts down; for example, with t at half of explodeTime,
            // v is 0.5.
            float v = 1 - t / explodeTime;
            spriteRenderer.color = Color.Lerp(prevColor, explodeColor, v);
            transform.localScale = Vector3.Lerp(prevLocalScale, explodeScale, v);
            t -= Time.deltaTime;
            yield return null;
        }

        t = fadeoutTime;
        while (t > 0)
        {
            float v = 1 - t / fadeoutTime;
            spriteRenderer.color = Color.Lerp(explodeColor, fadeColor, v);
            transform.localScale = Vector3.Lerp(explodeScale, fadeScale, v);
            t -= Time.deltaTime;
            yield return null;
        }

        // Destroy follows right after the last frame, which ends with v just short of 1.
        Destroy(gameObject);
    }
}
