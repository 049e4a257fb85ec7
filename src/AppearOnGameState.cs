using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Fades the tilemap in when the game enters appearState and out on any other state change, using
/// unscaled time so slow motion and pause do not stall it.
/// </summary>
public class AppearOnGameState : MonoBehaviour
{
    public float transitionDuration = 1f;
    public GameState appearState;

    public Tilemap tilemap;
    Color hiddenColor = new Color(1f, 1f, 1f, 0f); // Transparent
    private Color targetColor; // White/visible

    GameState prevState;

    // Start is called before the first frame update
    void Start()
    {
        // Dummy is never set by the shown game flow, so the first Update always sees a change and
        // fades to match the current state.
        prevState = GameState.Dummy;
        if (tilemap == null) {
            Debug.LogError("The target object does not have a SpriteRenderer component.");
            return;
        }

        // Set initial color to transparent
        tilemap.color = hiddenColor;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.s == null) {
            return;
        }
        
        // Only a state change starts a fade; an earlier fade coroutine is not stopped, so two can
        // write the color on the same frames.
        if (prevState != GameManager.s.gameState) {
            if (appearState == GameManager.s.gameState) {
                StartCoroutine(FadeIn());
            }
            else {
                StartCoroutine(FadeOut());
            }
            prevState = GameManager.s.gameState;
        }
    }

     // Coroutine to smoothly transition from transparent to opaque
    private System.Collections.IEnumerator FadeIn()
    {
        float elapsedTime = 0f;
        targetColor = Color.white;

        // A transitionDuration of zero or less skips the loop and snaps straight to the final
        // color.
        while (elapsedTime < transitionDuration)
        {
            // Lerp between transparent and opaque
            tilemap.color = Color.Lerp(hiddenColor, targetColor, elapsedTime / transitionDuration);
            elapsedTime += Time.unscaledDeltaTime;
            yield return null; // Wait until the next frame before continuing
        }

        // Ensure it's fully opaque at the end
        tilemap.color = targetColor;
    }
    /// <summary>
    /// Starts from targetColor, which is only set by FadeIn; before any fade-in it is default
    /// (transparent black), so the fade-out is invisible.
    /// </summary>
    private System.Collections.IEnumerator FadeOut()
    {
        float elapsedTime = 0f;
        while (elapsedTime < transitionDuration)
        {
            // Lerp between opaque and transparent
            tilemap.color = Color.Lerp(targetColor, hiddenColor, elapsedTime / transitionDuration);
            elapsedTime += Time.unscaledDeltaTime;
            yield return null; // Wait until the next frame before continuing
        }

        // Ensure it's fully transparent at the end
        tilemap.color = hiddenColor;
    }
}
