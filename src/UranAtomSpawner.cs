using UnityEngine;

public class UranAtomSpawner : MonoBehaviour
{
    public GameObject uranAtomPrefab;
    public float spawnRate = 1f;
    public float spawnRadius = 5f;
    
    /// <summary>
    /// Starts at Time.time, so the first atom spawns on the first Update.
    /// </summary>
    private float nextSpawnTime;

    void Start()
    {
        // Set the initial spawn time
        nextSpawnTime = Time.time;
    }

    void Update()
    {
        // Check if it's time to spawn a new URAN atom
        if (Time.time >= nextSpawnTime)
        {
            // Calculate a random position within the spawnRadius
            Vector2 randomSpawnPosition = (Vector2)transform.position + Random.insideUnitCircle * spawnRadius;

            // Instantiate a new URAN atom
            Instantiate(uranAtomPrefab, randomSpawnPosition, Quaternion.identity);

            // Set the next spawn time
            nextSpawnTime = Time.time + spawnRate;
        }
    }
}
