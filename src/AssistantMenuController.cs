/*
 * Slides this UI element from the startPos anchor to the endPos anchor and fires onFadeInComplete
 * on arrival; Hide swaps the anchors to slide it back, then deactivates it.
 */
using UnityEngine;
using UnityEngine.Events;

public class AssistantMenuController : MonoBehaviour
{
    public float slideSpeed = 2f;
    public float damping = 5f;
    public RectTransform startPos;
    public RectTransform endPos;
    private bool isMoving;
    public UnityEvent onFadeInComplete;

    // Start is called before the first frame update
    void Start()
    {
        transform.localPosition = startPos.localPosition;
        SlideButton();
    }

    void SlideButton() {
        isMoving = true;
    }

    void Update() {
        if (isMoving) {
            // Each frame covers a fixed share of the remaining gap, so the motion slows near the
            // end and only the 0.01 snap finishes it.
            transform.localPosition = Vector3.Lerp(transform.localPosition, endPos.localPosition, Time.deltaTime * damping);
            if (Vector3.Distance(transform.localPosition, endPos.localPosition) < 0.01f) {
                transform.localPosition = endPos.localPosition;
                isMoving = false;
                onFadeInComplete.Invoke();

            }

        }
    }

    public void Hide() {
        var temp = endPos;
        endPos = startPos;
        startPos = temp;
        isMoving = true;
        // Deactivation rides on the arrival event, so it happens only once the reversed slide
        // snaps into place.
        onFadeInComplete.AddListener(() => {
            gameObject.SetActive(false);
        });
    }
}
