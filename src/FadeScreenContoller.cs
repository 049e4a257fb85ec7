/*
 * On click, switches to Transition and starts the animator fade. Once the black image is opaque it
 * fires onFadeEnd and loads nextSceneName unless that is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FadeScreenContoller : MonoBehaviour
{
    public Image black;
    public Animator anim;
    public UnityEvent onFadeEnd;
    public string nextSceneName;

    public void OnButtonClick() {    
        StartCoroutine(Fading());
        Debug.Log("Started Coroutine");
    }

    private System.Collections.IEnumerator Fading()
    {
        GameManager.s?.ChangeGameState(GameState.Transition);
        anim.SetBool("Fade", true);
        // The wait ends only if the animation leaves alpha at exactly 1.
        yield return new WaitUntil(() => black.color.a == 1f);
        onFadeEnd.Invoke();
        if (nextSceneName != "") {
            SceneManager.LoadScene(nextSceneName);
        }

    }
}
