/*
 * Builds an axis-aligned box around the positions of all child transforms and draws it in the
 * editor. It is seeded at the first child so the origin isn't included, and it needs at least one
 * child. The camera clamps itself inside this box.
 */
using UnityEngine;

public class CameraBarriers : MonoBehaviour
{
    public Bounds bounds;

    private void Awake()
    {
        bounds = new Bounds(transform.GetChild(0).position, Vector3.zero);
        for (int i = 0; i < transform.childCount; i++) {
            var child = transform.GetChild(i);
            bounds.Encapsulate(child.position);
        }
    }

    private void OnDrawGizmos()
    {
        // Recomputed here so the drawn box follows children moved in the editor.
        bounds = new(transform.GetChild(0).position, Vector3.zero);
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            bounds.Encapsulate(child.position);
        }
        Gizmos.DrawWireCube(bounds.center, bounds.extents * 2);
    }


}
