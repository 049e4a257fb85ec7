/*
 * While the mouse is held after a press on this object's collider, rotationOverlay turns so its up
 * axis points toward the cursor, and onRotate fires every frame of the drag. When a
 * TutorialSequence exists, each onRotate sets its "UranRotate" condition on the current line.
 */
using UnityEngine;
using UnityEngine.Events;

public class Rotator : MonoBehaviour
{
    private bool isDragging;
    private Vector2 dragPrevDirection;
    private float dragStartT;
    private Vector2 pivotScreenPos;
    private float t;

    public GameObject rotationOverlay;

    public UnityEvent onRotate;

    void Start()
    {
        TutorialSequence ts = FindObjectOfType<TutorialSequence>();
        if (ts != null)
            onRotate.AddListener(delegate {
                ts.SetConditionOnCurrentLineTrue("UranRotate");
            });
    }

    void Update()
    {
        if(isDragging)
        {
            Vector2 dragDirection = (pivotScreenPos - (Vector2)Input.mousePosition).normalized;
            float sign = Mathf.Sign(Vector3.Cross(dragDirection, dragPrevDirection).z);

            float angle = Vector2.Dot(dragDirection, dragPrevDirection);
            dragPrevDirection = dragDirection;

            // dragDirection runs from the cursor to the pivot, so negating it aims the overlay's
            // up axis at the cursor.
            rotationOverlay.transform.up = -dragDirection;
            onRotate.Invoke();
        }
    }

    private void OnMouseDown() {
        isDragging = true;
        dragStartT = t;

        // The pivot is fixed at press time in screen space.
        pivotScreenPos = Camera.main.WorldToScreenPoint(rotationOverlay.transform.position);
        dragPrevDirection = (pivotScreenPos - (Vector2)Input.mousePosition).normalized;
    }

    private void OnMouseUp() {
        isDragging = false;
    }
}
