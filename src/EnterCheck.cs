using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises onEnter once per Return key press.
/// </summary>
public class EnterCheck : MonoBehaviour
{
    public UnityEvent onEnter;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return)) {
            onEnter.Invoke();
        }
    }
}
