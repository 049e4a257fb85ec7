/*
 * Ties music volume to a fade overlay's alpha each frame, with an opaque image meaning silence,
 * until a crossfade starts; after that the coroutine owns both volumes and the alpha link stays
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioFadeController : MonoBehaviour
{
    public Image fadeImage;
    public AudioSource audioSource;
    public float fadeDuration = 2f;
    private bool isCrossfading;

    void Start()
    {
        if (fadeImage == null || audioSource == null)
        {
            Debug.LogError("Fade Image or Audio Source not assigned!");
            return;
        }
    }

    void Update()
    {
        float alpha = fadeImage.color.a;

        if (!isCrossfading)
        {
            FadeAudioWithAlpha(alpha); // Normal fade logic
        }
    }

    void FadeAudioWithAlpha(float alpha)
    {
        // Alpha 0 gives full volume, 0.25 gives 0.75 and 1 gives silence.
        audioSource.volume = Mathf.Lerp(1f, 0f, alpha); // Fade out music
    }

    public void CrossfadeWith(AudioSource anotherSource)
    {
        StartCoroutine(CrossfadeAudio(anotherSource));
    }

    System.Collections.IEnumerator CrossfadeAudio(AudioSource anotherSource)
    {
        float fade = 0f;
        isCrossfading = true;

        while (fade <= 1f)
        {
            // At fadeDuration 2 each second adds 0.5; the last pass can overshoot 1, so both
            // volumes are set again at exactly 1 after the loop.
            fade += Time.deltaTime / fadeDuration;

            audioSource.volume = 1f - fade; // Fade out current music
            anotherSource.volume = fade;   // Fade in new music

            yield return null;
        }

        fade = 1f;
        audioSource.volume = 1f - fade; // Fade out current music
        anotherSource.volume = fade;   // Fade in new music
    }
}
