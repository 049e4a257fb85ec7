using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Inventory slot that spawns a hidden copy of its prefab on left press and hands it to the drag
/// manager; the stock drops by one per drag and is restored if the drag is cancelled.
/// </summary>
public class UIDragSource : MonoBehaviour, IPointerDownHandler
{
    public int availableAmount;
    public InventoryManager dragManager;

    public GameObject objectToSpawn;
    // This slot's objects, on the board or dragged; only their cancelled drags come back here.
    [HideInInspector]
    public List<GameObject> spawned = new List<GameObject>();

    public TextMeshProUGUI countText;
    public RectTransform dragIndicator;
    public RectTransform placeholder;

    // Start is called before the first frame update
    void Start()
    {
        countText.text = availableAmount.ToString();
        dragManager.onCancel.AddListener(CancelDrag);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only a left press with stock left starts a drag, so availableAmount never goes below
        // zero here.
        if (eventData.button == PointerEventData.InputButton.Left && availableAmount > 0)
        {
            GameObject go = Instantiate(objectToSpawn);
            spawned.Add(go);
            go.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Kept inactive while dragging; the drag manager receives it and decides when it
            // appears.
            go.SetActive(false);

            ChangeAmount(-1);

            dragManager.DragStarted(go);
            dragIndicator.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        countText.text = availableAmount.ToString();
        // The indicator follows the cursor only while it is over UI; over the scene it hides.
        if(dragManager.dragging && EventSystem.current.IsPointerOverGameObject())
        {
            dragIndicator.gameObject.SetActive(true);
            dragIndicator.position = Input.mousePosition;
        }
        else
        {
            dragIndicator.gameObject.SetActive(false);
        }
    }

    void ChangeAmount(int delta)
    {
        availableAmount += delta;
        // The placeholder shows only while at least one item remains.
        placeholder.gameObject.SetActive(availableAmount > 0);
        dragManager.AmountChanged(availableAmount);
    }

    public void SetAmount(int nextValue)
    {
        availableAmount = nextValue;
        placeholder.gameObject.SetActive(availableAmount>0);
        dragManager.AmountChanged(availableAmount);
    }

    /// <summary>
    /// A cancelled drag of one of this slot's objects gives back the item taken in OnPointerDown.
    /// </summary>
    private void CancelDrag()
    {
        if (spawned.Contains(dragManager.objectPlacer))
            ChangeAmount(1);
    }
}
