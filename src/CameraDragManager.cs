/*
 * During Game and Planning, pans the main camera by middle-mouse drag and axis input and zooms it
 * with the scroll wheel. It then shrinks the zoom and clamps the position so the view stays inside
 * the CameraBarriers box, and scales a background to match. Tutorial events fire for zooming in
 * and for sustained movement on both axes.
 */
using UnityEngine;
using UnityEngine.Events;

public class CameraDragManager : MonoBehaviour
{
    Vector3 dragStartPos;
    public Transform cameraBackground;
    float backgroundRatio;
    public float minSize;
    public float maxSize;
    CameraBarriers barriers;
    private float tutorialMoveV;
    private float tutorialMoveH;
    public UnityEvent onWASDUsed;
    public UnityEvent onZoomUsed;

    // Start is called before the first frame update
    void Start()
    {
        barriers = FindObjectOfType<CameraBarriers>();
        // Background scale per unit of orthographic size: a scale of 20 at size 5 gives 4, so size
        // 8 later gives scale 32.
        backgroundRatio = (cameraBackground.localScale / Camera.main.orthographicSize).x;
    }

    void Update()
    {
        if (GameManager.s == null || GameManager.s.gameState != GameState.Game && GameManager.s.gameState != GameState.Planning)
            return;
        if (Input.GetMouseButtonDown(2)) {
            dragStartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButton(2)) {
            // The camera moves by the difference while dragStartPos stays fixed in world space, so
            // the grabbed point stays under the cursor.
            var diff = Camera.main.ScreenToWorldPoint(Input.mousePosition) - dragStartPos;
            diff.z = 0;
            Camera.main.transform.position -= diff;
        }

        // Scrolling up shrinks the size and zooms in, within minSize and maxSize; onZoomUsed fires
        // only for that direction.
        var newSize = Mathf.Clamp(Camera.main.orthographicSize - Input.mouseScrollDelta.y, minSize, maxSize);
        if (Input.mouseScrollDelta.y > 0) {
            onZoomUsed.Invoke();
        }

        var moveH = Input.GetAxis("Horizontal");
        var moveV = Input.GetAxis("Vertical");

        tutorialMoveH += Mathf.Abs(moveH) * Time.deltaTime;
        tutorialMoveV += Mathf.Abs(moveV) * Time.deltaTime;

        // Scaling pan speed by the size keeps movement the same on screen at any zoom.
        Camera.main.transform.position += Vector3.up * moveV * Time.deltaTime * newSize;
        Camera.main.transform.position += Vector3.right * moveH * Time.deltaTime * newSize;
        
        // The size is half the view height and aspect times the size is half the width; if either
        // is larger than the barrier half-extents, the size is cut so the view fits.
        if (Camera.main.aspect * newSize > barriers.bounds.extents.x)
        {
            newSize = barriers.bounds.extents.x / Camera.main.aspect;
        }
        if (newSize > barriers.bounds.extents.y)
        {
            newSize = barriers.bounds.extents.y;
        }

        var clampedBounds = new Bounds();
        clampedBounds.center = barriers.bounds.center;
        // Shrinking the box by the view's half-size keeps the whole view inside: barrier extents
        // (20,10), aspect 2 and size 4 leave the center free within ±12 by ±6.
        clampedBounds.extents = barriers.bounds.extents - new Vector3(Camera.main.aspect * newSize, newSize, 0);
        Camera.main.transform.position = clampedBounds.ClosestPoint(Camera.main.transform.position);

        Camera.main.orthographicSize = newSize;
        cameraBackground.transform.localScale = Vector3.one * backgroundRatio * newSize;

        if (Mathf.Abs(moveH) > 0f || Mathf.Abs(moveV) > 0f) {
            // Each axis must build up more than 0.2 of |axis| times seconds; after that the event
            // fires on every frame with movement.
            if (tutorialMoveH > 0.2f && tutorialMoveV > 0.2f) {
                onWASDUsed.Invoke();
            }
        }
    }
}
