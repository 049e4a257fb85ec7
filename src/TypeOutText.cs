/*
 * Types a list of dialog texts into a TextMeshPro field one character at a time, starting when the
 * AssistantMenuController on this object reports its fade-in complete. Return moves on once typing
 * has finished. A next prompt shows while texts remain, and onFinalTypeout fires when the last one
 * is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class TypeOutText : MonoBehaviour
{
    public TextMeshProUGUI textToType;
    public List<string> dialogTexts;
    public float typingSpeed = 0.05f;
    /// <summary>
    /// Guards against overlapping coroutines: Return and StartTyping do nothing while it is true.
    /// </summary>
    private bool isTyping = false;
    private int currentTextIndex = 0;
    public GameObject nextPrompt;

    public UnityEvent onFinalTypeout;
    
    void Start()
    {
        if (textToType == null)
        {
            Debug.LogError("TextMeshProUGUI component is missing!");
            return;
        }

        textToType.text = ""; // Clear the text at the beginning
        // Without this component the first text never starts typing.
        AssistantMenuController amc = GetComponent<AssistantMenuController>();
        if (amc != null)
            amc.onFadeInComplete.AddListener(StartTyping);
        else
            Debug.LogError("AssistantMenuController script is missing!");
    }

    private void Update()
    {
        // Return advances only once the current text has finished typing; before the first text
        // starts, the text is still empty.
        if (!isTyping && Input.GetKeyDown(KeyCode.Return) && textToType.text != "")
        {
            // After the last text the index moves past the end, and StartTyping only logs.
            currentTextIndex++;
            StartTyping();
        }
    }

    private void StartTyping()
    {
        if (currentTextIndex < dialogTexts.Count && !isTyping)
        {
            isTyping = true;
            // Each character waits typingSpeed seconds: 40 characters at 0.05 take about two
            // seconds.
            StartCoroutine(TypeOutTextCoroutine(dialogTexts[currentTextIndex]));
        }
        else
        {
            Debug.Log("All texts have been typed.");
        }
    }

    private IEnumerator TypeOutTextCoroutine(string text)
    {
        textToType.text = ""; // Clear the previous text
        nextPrompt.SetActive(false);

        foreach (char letter in text)
        {
            textToType.text += letter;
            yield return new WaitForSeconds(typingSpeed);
        }

        isTyping = false;

        // With three texts, finishing index 2 fires the event and hides the prompt.
        if (currentTextIndex + 1 == dialogTexts.Count) {
            onFinalTypeout.Invoke();
        }

        nextPrompt.SetActive(currentTextIndex + 1 < dialogTexts.Count);
    }
}
