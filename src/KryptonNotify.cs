/*
 * On Start, sets the current tutorial line's "ExplodeUran" condition true when a TutorialSequence
 * exists.
 */
using UnityEngine;

public class KryptonNotify : MonoBehaviour
{
    void Start()
    {
        TutorialSequence ts = FindObjectOfType<TutorialSequence>();
        if (ts != null) {
            ts.SetConditionOnCurrentLineTrue("ExplodeUran");
        }
    }
}
