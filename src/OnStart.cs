/*
 * Invokes onStart every time the component is enabled, not only once.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnStart : MonoBehaviour
{
    public UnityEvent onStart;

    void OnEnable()
    {
        onStart.Invoke();
    }


}
