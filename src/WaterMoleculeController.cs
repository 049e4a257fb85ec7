/*
 * Fades the sprite's alpha linearly from 1 to 0 over lifespan seconds counted from Start, then
 * destroys the object.
 */
using UnityEngine;

public class WaterMoleculeController : MonoBehaviour
{
    public float lifespan = 5f;

    private float fadeStartTime;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        fadeStartTime = Time.time;
    }

    void Update()
    {
        // For example, with lifespan 5 and 2 seconds elapsed, alpha is 0.6.
        float alpha = 1f - Mathf.Clamp01((Time.time - fadeStartTime) / lifespan);
        Color newColor = spriteRenderer.color;
        newColor.a = alpha;
        spriteRenderer.color = newColor;

        if (alpha <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
