/*
 * A placeable blueprint that draws a fan of guide lines from its position and hands itself to the
 * InventoryManager as a drag target when clicked. Update drops the cancel listener once the
 * manager stops dragging, so only a cancel during that drag destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtomBlueprint : MonoBehaviour
{
    InventoryManager dragManager;
    List<LineRenderer> lineRenderers;
    float angleDifference;
    float lineDistance = 20f;
    public GameObject uranAtomPrefab;

    void Start()
    {
        UranAtomControl ctrl = uranAtomPrefab.GetComponent<UranAtomControl>();
        if (ctrl != null)
        {
            // Copying the spacing from the prefab keeps the preview at the same angles as the atom
            // spawned later; without a UranAtomControl the spacing stays 0 and all lines overlap.
            angleDifference = ctrl.angleDifference;
        }
        lineRenderers = new(GetComponentsInChildren<LineRenderer>());
    }

    void Update()
    {
        if (dragManager != null && !dragManager.dragging)
            dragManager.onCancel.RemoveListener(OnCancel);
        for (int i = 0; i < lineRenderers.Count; i++) {
            float plusMinus = i % 2 == 0 ? -1 : 1;
            // Lines alternate sides and widen in pairs: with a spacing of 30, indices 0 to 4 get
            // 0, 30, -30, 60 and -60 degrees off transform.up.
            float angle = Mathf.Ceil(i * 0.5f) * angleDifference * plusMinus;
            var forward = Quaternion.Euler(new(0, 0, angle)) * transform.up;
            lineRenderers[i].SetPosition(0, transform.position);
            lineRenderers[i].SetPosition(1, transform.position + forward * lineDistance);
        }
    }

    /// <summary>
    /// Each click listens for a cancel until its drag ends; cancelling destroys this blueprint.
    /// </summary>
    void OnMouseDown() {
        Debug.Log("Drag started");
        dragManager = FindObjectOfType<InventoryManager>();
        dragManager.onCancel.AddListener(OnCancel);
        dragManager.DragStarted(gameObject);
    }

    void OnCancel() {
        dragManager.onCancel.RemoveListener(OnCancel);
        Destroy(gameObject);
    }
}
