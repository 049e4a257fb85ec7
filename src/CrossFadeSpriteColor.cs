using UnityEngine;

/// <summary>
/// Ping-pongs the sprite colour between startColor and endColor, each leg taking fadeDuration
/// seconds.
/// </summary>
public class CrossFadeSpriteColor : MonoBehaviour
{
    public Color startColor = Color.white;
    public Color endColor = Color.black;
    public float fadeDuration = 2.0f; // Duration of the fade in seconds

    private SpriteRenderer spriteRenderer;
    private float currentFadeTime = 0;
    private bool isFading = true; // Whether we are fading toward the end color

    private void Start()
    {
        // Get the SpriteRenderer component attached to this GameObject
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (isFading)
        {
            // Progress is divided by duration so currentFadeTime stays a 0..1 blend factor.
            currentFadeTime += Time.deltaTime / fadeDuration;

            // Once the end color is reached, fade back
            if (currentFadeTime >= 1.0f)
            {
                currentFadeTime = 1.0f;
                isFading = false;
            }
        }
        else
        {
            currentFadeTime -= Time.deltaTime / fadeDuration;

            // Once the start color is reached, fade forward again
            if (currentFadeTime <= 0.0f)
            {
                currentFadeTime = 0.0f;
                isFading = true;
            }
        }


        // Lerp between the start and target color based on the fade time
        spriteRenderer.color = Color.Lerp(startColor, endColor, currentFadeTime);
    }
}
