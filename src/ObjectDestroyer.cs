/*
 * Destroys the GameObject of whatever collides with this one, at most once per cooldownDuration
 * seconds.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    private float nextCooldownTime;
    public float cooldownDuration = 6.0f;

    void OnCollisionEnter2D(Collision2D collision)
    {
        // nextCooldownTime starts at 0, so the first hit always destroys. With the default 6, a
        // hit at 2 s blocks destruction until 8 s.
        if (Time.time >= nextCooldownTime)
        {
            DespawnObject(collision.gameObject);
            nextCooldownTime = Time.time + cooldownDuration;
        }
    }

    void DespawnObject(GameObject objToDespawn)
    {
        Destroy(objToDespawn);
    }

}
