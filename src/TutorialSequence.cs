/*
 * Shows a tutorial one line at a time. Each line's text types out character by character, and up
 * to six of its conditions appear as labelled checks on a panel. Other scripts report progress by
 * condition name. Once every condition on the current line is true, and still true a second later,
 * the line's end event fires and the next line loads. Check icons follow each condition through
 * onCheckChange, which LoadLine binds to the panel slot showing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using TMPro;

[System.Serializable]
public class TutorialCondition
{
    public string conditionName;
    public string conditionLabel;
    /// <summary>
    /// Set only through SetConditionOnCurrentLine while its line is current.
    /// </summary>
    public bool successful;

    /// <summary>
    /// Rebound by LoadLine, so it repaints only the slot currently showing this condition.
    /// </summary>
    [HideInInspector]
    public UnityEvent<bool> onCheckChange;
}

[System.Serializable]
public class TutorialLine
{
    [TextArea(3, 10)]
    public string text;
    /// <summary>
    /// Only the first six are shown, but all of them must be true for the line to end.
    /// </summary>
    public List<TutorialCondition> conditions;
    /// <summary>
    /// Fires once the line's conditions have held for a second, before the next line loads.
    /// </summary>
    public UnityEvent onTutorialLineEnd;
}


public class TutorialSequence : MonoBehaviour
{
    public List<TutorialLine> tutorialLines;
    /// <summary>
    /// Index into tutorialLines; once it passes the last line, condition updates are ignored.
    /// </summary>
    private int currentLine;
    public int startLine;
    /// <summary>
    /// Seconds per character, so a text of n characters takes n times this.
    /// </summary>
    public float typeoutSpeed; 
    public TextMeshProUGUI tutorialText;
    public RectTransform tutorialPanel;

    /// <summary>
    /// The pending one-second wait before advancing; every condition update restarts it.
    /// </summary>
    private Coroutine waitForLine;
    private Coroutine typeout;

    void Start()
    {                
        currentLine = startLine;
        LoadLine();
    }

    public void SetConditionOnCurrentLineTrue(string conditionName)
    {
        SetConditionOnCurrentLine(conditionName, true);
    }

    public void SetConditionOnCurrentLineFalse(string conditionName)
    {
        SetConditionOnCurrentLine(conditionName, false);
    }

    public void SetConditionOnCurrentLine(string conditionName, bool newValue)
    {
        if (currentLine >= tutorialLines.Count)
            return;

        // Names must match exactly. An unknown name changes nothing but still leads to the
        // re-check below.
        TutorialCondition currentCondition = tutorialLines[currentLine].conditions.Find(x => conditionName == x.conditionName);
        if(currentCondition != null)
        {
            currentCondition.successful = newValue;
            currentCondition.onCheckChange.Invoke(newValue);
            Debug.Log("tutorial progress:" + currentCondition.conditionName + " new value: " + currentCondition.successful);
        }

        // Each update cancels the pending wait, so a condition turned true and back to false
        // within the second doesn't advance the line.
        if(waitForLine != null)
            StopCoroutine(waitForLine);

        if(CheckCurrentConditions()){
            waitForLine = StartCoroutine(WaitForNewLine());
        }
    }

    bool CheckCurrentConditions() {
        // Starts false, so a line with no conditions never counts as met.
        bool conditionsMet = false;

        foreach (var item in tutorialLines[currentLine].conditions)
        {
            if(item.successful == false)
            {
                conditionsMet = false;
                break;
            }else{
                conditionsMet = true;
            }
        }

        return conditionsMet;
    }

    IEnumerator WaitForNewLine() {
        yield return new WaitForSeconds(1);
        // Checked again after the second; the end event fires only if every condition still holds.
        if(CheckCurrentConditions())
        {
            tutorialLines[currentLine].onTutorialLineEnd.Invoke();
            // Past the last line nothing loads, and the panel keeps the final line's content.
            currentLine++;
            if (currentLine < tutorialLines.Count) {
                LoadLine();
                Debug.Log("Tutorial new line");
            }
        }
        yield return null;
    }

    // Typeout animated characters
    IEnumerator TypeoutText()
    {
        string textToType = tutorialLines[currentLine].text;

        for (int i = 0; i < textToType.Length; i++)
        {
            // Substring(0, i) shows i characters, so "Hi" shows "", then "H", and the loop's end
            // sets "Hi".
            tutorialText.text = textToType.Substring(0, i);

            yield return new WaitForSeconds(typeoutSpeed);
        }
        
        tutorialText.text = textToType;

        yield return null;
    }

    private void LoadLine()
    {
        // A line still typing out stops here, so it can't overwrite the new line's text.
        if (typeout != null)
            StopCoroutine(typeout);
        typeout = StartCoroutine(TypeoutText());

        // The panel needs at least six children, each with a check Image as child 0 and a TMP
        // label as child 1. Slots past the line's condition count are hidden.
        for (int i = 0; i < 6; i++)
        {
            Transform dot = tutorialPanel.GetChild(i);              // panel child
            Image check = dot.GetChild(0).GetComponent<Image>();        // check icon
            TextMeshProUGUI label = dot.GetChild(1).GetComponent<TextMeshProUGUI>();     // The associated label

            if (i < tutorialLines[currentLine].conditions.Count)
            {
                TutorialCondition condition = tutorialLines[currentLine].conditions[i];
                dot.gameObject.SetActive(true);
                
                label.text = condition.conditionLabel;
                check.color = condition.successful ? Color.white : Color.clear;
                
                // Clearing first leaves one listener per condition, bound to the slot just filled.
                condition.onCheckChange.RemoveAllListeners();
                condition.onCheckChange.AddListener(delegate(bool newValue) {
                    // SetConditionOnCurrentLine sets successful before invoking, so white shows a
                    // met condition and clear hides the check.
                    check.color = condition.successful ? Color.white : Color.clear;
                });
                
            }
            else
            {
                dot.gameObject.SetActive(false);
            }
        }
    }
}
