/*
 * A spinning atom that splits when a neutron hits it faster than velocityThreshold. It spawns each
 * prefab in spawnOnExplode around itself and launches them at the end of that frame. It then ends
 * the game if play is running and destroys itself. The exploded flag stops further hits from
 * splitting it again before it is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExperimentalUranAtomController : MonoBehaviour
{
    public float rotationSpeed = 50f;
    public float velocityThreshold;
    public float spawnRadius;
    public List<GameObject> spawnOnExplode;
    bool exploded;

    public Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        // Spin becomes half to full speed in a random direction.
        rotationSpeed = rotationSpeed * Random.Range(0.5f, 1f) * Mathf.Sign(Random.value - 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Rotate the object around its forward axis
        transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);

    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (!exploded && collision.collider.GetComponent<NeutronController>() != null) {
            if (velocityThreshold < collision.relativeVelocity.magnitude)
                Explode(collision.relativeVelocity);
        }
    }

    void Explode(Vector2 relativeVelocity) {
        exploded = true;
        var neutrons = new List<AtomController>();
        var velocities = new List<Vector2>();
        foreach (var s in spawnOnExplode) {
            var o = Instantiate(s);
            Vector2 position = transform.position;
            var randomAngle = Random.insideUnitCircle;
            // One random offset inside the unit circle sets both the spawn point and an added push
            // of up to 5, so pieces fly outward from where they appear.
            o.transform.position = position + randomAngle * spawnRadius;
            neutrons.Add(o.GetComponent<AtomController>());
            velocities.Add(relativeVelocity + randomAngle * 5);
        }
        StartCoroutine(DelayExplode(neutrons, velocities));
    }

    IEnumerator DelayExplode(List<AtomController> neutrons, List<Vector2> velocities) {
        // Velocities are applied only at the end of the frame the pieces were made in; the two
        // lists are index-aligned, one velocity per piece.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < neutrons.Count; i++)
        {
            neutrons[i].SetDirection(velocities[i]);
        }
        
        // A split during Game ends the game; in other states the atom is only removed.
        if (GameManager.s.gameState == GameState.Game) {
            GameManager.s.GameOver();
        }
        Destroy(gameObject);
    }
}
