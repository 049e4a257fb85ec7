/*
 * Destroys its own GameObject destroyTime seconds of scaled game time after it starts.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float destroyTime = 3f;

    void Start()
    {
        StartCoroutine(DestroyAfterTimeCoroutine());
    }

    private System.Collections.IEnumerator DestroyAfterTimeCoroutine()
    {
        yield return new WaitForSeconds(destroyTime);
        Destroy(this.gameObject);
    }
}
