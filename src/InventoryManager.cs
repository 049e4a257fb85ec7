/*
 * Lets the player drag objects into the level during planning, tints each one red over a blocked
 * spot, and keeps or discards it on release. A drag begins when DragStarted is handed the object.
 * Drops are blocked by tiles whose collider type is Sprite and by atoms recorded in
 * placedColliders; both successful drops and LoadGame fill that list. The two sliders are kept as
 * complements. A run button slides in once the uranium count reaches zero. A GameSave found by
 * scene name carries the slider values and atom poses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class InventoryManager : MonoBehaviour
{
    // -- TIME - MODERATOR -- //
    public Tilemap tilemap;
    private TilemapCollider2D tilemapCollider;
    /// <summary>
    /// The object being dragged. A cancelled drop destroys it here.
    /// </summary>
    public GameObject objectPlacer {get; private set;}
    public UnityEvent onCancel;
    /// <summary>
    /// Tint of the dragged object's first child SpriteRenderer when the drag began, restored
    /// whenever the cursor leaves a blocked spot.
    /// </summary>
    private Color originColor;
    public float currentTime;
    public Slider timeSlider;
    public float currentModerator;
    public Slider moderatorSlider;

    //URANIUM--//
    private List<CircleCollider2D> placedColliders;
    /// <summary>
    /// Collider of the dragged object; it joins placedColliders only on a successful drop.
    /// </summary>
    private CircleCollider2D placingCollider;
    public bool dragging {get; protected set;}
    public RectTransform runButton;
    public RectTransform buttonStartPos;
    public RectTransform buttonEndPos;
    public AnimationCurve animationCurve;
    public float appearSpeed = 1f;
    /// <summary>
    /// Run button progress from 0 at buttonStartPos to 1 at buttonEndPos, moved toward targetT each
    /// frame.
    /// </summary>
    float t;
    float targetT;
    public GameObject readyIndicator;
    public UIDragSource uiDragSourceUran;
    public UnityEvent onNoUrans;
    public UnityEvent onUransAreBack;



    void Start()
    {
        // Replaces any inspector value with the first Tilemap in the scene; every drop check calls
        // WorldToCell on it, hence the error.
        tilemap = FindObjectOfType<Tilemap>();   
        if(tilemap == null)
            Debug.LogError("No Tilemap in the scene. Inventory Manager will throw errors.");

        tilemapCollider = GetComponent<TilemapCollider2D>();
        placedColliders = new List<CircleCollider2D>();

        // Both sliders start at the midpoint; a matching save below overrides them.
        TimeChanged(0.5f);
        ModeratorChanged(0.5f);

        // load game
        string sceneName = SceneManager.GetActiveScene().name;
        // A save matches only when its sceneName equals the active scene's name; among several
        // matches, Find takes the first.
        GameSave thisSave = FindObjectsOfType<GameSave>().ToList().Find(x => x.sceneName == sceneName);
        if(thisSave != null)
            LoadGame(thisSave);
    }

    void Update()
    {
        // Placement and the run button animation run only in the planning state, and nothing runs
        // without a GameManager.
        if (GameManager.s == null || GameManager.s.gameState != GameState.Planning)
            return;

        if (Input.GetMouseButtonUp(0) && dragging)
        {
            // Releasing over a UI element cancels the drop and destroys the dragged object.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                onCancel.Invoke();
                Destroy(objectPlacer);
            }
            else
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3Int tilepos = tilemap.WorldToCell(pos);

                bool hasCollider = false;

                // A blocked tile decides on its own. Otherwise the drop is blocked when the point
                // lies closer than two radii to a placed atom: with radius 0.5, a distance of 0.9
                // is under 1.0, so it is blocked.
                if(tilemap.GetColliderType(tilepos) == Tile.ColliderType.Sprite) {
                    hasCollider = true;
                } else {
                    foreach (var pC in placedColliders)
                    {
                        // Entries whose objects were destroyed compare equal to null and are
                        // skipped.
                        if(pC == null)
                            continue;

                        if (Vector2.Distance(pC.transform.position, pos) < 2 * pC.radius)
                        {
                            hasCollider = true;
                            break;
                        }
                    }
                }

                if (hasCollider)
                {
                    onCancel.Invoke();
                    Destroy(objectPlacer);
                }
                else
                {
                    // Only successful drops join the list, so later drops and the red tint are
                    // checked against this object.
                    placedColliders.Add(placingCollider);
                }
            }
            // Dragging ends whether the object was kept or destroyed.
            dragging = false;
        }

        if (dragging)
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                // Hidden while over UI; tint and position wait until the cursor is back over the
                // world.
                objectPlacer.SetActive(false);
            }
            else
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3Int tilepos = tilemap.WorldToCell(pos);
                // Holds only the cursor's cell, so the tile check covers one tile.
                List<Vector3Int> positions = new List<Vector3Int>();
                positions.Add(tilepos);

                bool hasCollider = false;
                foreach (var item in positions)
                {
                    if(tilemap.GetColliderType(item) == Tile.ColliderType.Sprite)
                    {
                        hasCollider = true;
                        break;
                    }
                }
                foreach (var pC in placedColliders)
                {
                    if(pC == null)
                        continue;

                    if (Vector2.Distance(pC.transform.position, pos) < 2 * pC.radius)
                    {
                        hasCollider = true;
                        break;
                    }
                }

                if(hasCollider)
                {
                    objectPlacer.GetComponentInChildren<SpriteRenderer>().color = Color.red;
                }
                else
                {
                    objectPlacer.GetComponentInChildren<SpriteRenderer>().color = originColor;
                }

                objectPlacer.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Subtracts the z that ScreenToWorldPoint carried over, leaving the object at z =
                // 0.
                objectPlacer.transform.position -= Vector3.forward*objectPlacer.transform.position.z;
                objectPlacer.SetActive(true);
            }
        }

        // Run Button
        t = Mathf.MoveTowards(t, targetT, appearSpeed * Time.deltaTime);
        // MoveTowards advances t by appearSpeed per second, so the default 1 gives a one second
        // slide. The curve reshapes that progress before Lerp places the button.
        float v = animationCurve.Evaluate(t);
        runButton.anchoredPosition = Vector3.Lerp(buttonStartPos.anchoredPosition, buttonEndPos.anchoredPosition, v);
        // The indicator shows only once the button has all but arrived.
        readyIndicator.SetActive(t > 0.999f);
    }

    public void DragStarted(GameObject objectToDrag)
    {
        objectPlacer = objectToDrag;
        // Read before any tint is applied, so leaving a red spot restores this color.
        originColor = objectPlacer.GetComponentInChildren<SpriteRenderer>().color;
        dragging = true;

        placingCollider = objectPlacer.GetComponent<CircleCollider2D>();

        // Picking up an already placed atom takes it out of the list, so it can't block its own
        // drop; it is re-added only if the new drop succeeds.
        if (placedColliders.Contains(placingCollider))
        {
            placedColliders.Remove(placingCollider);
        }
    }

    public void TimeChanged(float newPercentage)
    {
        currentTime = newPercentage;
        // The sliders are complements: a time of 0.3 sets the moderator slider to 0.7.
        moderatorSlider.value = 1 - currentTime;
    }

    public void ModeratorChanged(float newPercentage)
    {
        currentModerator = newPercentage;
        timeSlider.value = 1 - currentModerator;
    }

    public void AmountChanged(int currentAmount)
    {
        // Zero or fewer atoms left sends the run button to its end position. Any positive amount
        // sends it back.
        if (currentAmount < 1)
        {
            targetT = 1;
            onNoUrans.Invoke();
            return;
        }

        targetT = 0;
        onUransAreBack.Invoke();
    }

    public void LoadGame(GameSave save)
    {
        if(save == null)
            return;

        TimeChanged(save.time);
        ModeratorChanged(save.moderator);

        // Restored atoms count as placed from the uranium slot: later drops are checked against
        // them, and a cancelled drag of one gives it back to that slot.
        for (int i = 0; i < save.uranAtomPositions.Length; i++)
        {
            // Rotations are read at the same index, so both arrays need equal length.
            GameObject atom = Instantiate(uiDragSourceUran.objectToSpawn, save.uranAtomPositions[i], save.uranAtomRotations[i]);
            placedColliders.Add(atom.GetComponent<CircleCollider2D>());
            uiDragSourceUran.spawned.Add(atom);
        }

        // Runs after the loop, so the slot reads zero once the saved atoms are back in the level.
        uiDragSourceUran.SetAmount(0);
    }

    public void SaveGame()
    {
        // Saving locks both sliders.
        timeSlider.interactable = false;
        moderatorSlider.interactable = false;

        List<Vector3> positions = new List<Vector3>();
        List<Quaternion> rotations = new List<Quaternion>();
        // Positions and rotations are taken from the same blueprint objects, so their indices stay
        // paired.
        var savedAtomBlueprints = GameManager.s.GetComponent<BlueprintToGameSwitch>().FindAllUranAtomBlueprints();
        foreach (var ab in savedAtomBlueprints)
        {
            positions.Add(ab.transform.position);
            rotations.Add(ab.transform.rotation);
        }



        string sceneName = SceneManager.GetActiveScene().name;
        GameSave thisSave = FindObjectsOfType<GameSave>().ToList().Find(x => x.sceneName == sceneName);
        if(thisSave == null)
        {
            // When this scene has no save yet, a new GameObject named after the scene is created
            // to carry one.
            thisSave = new GameObject("Game Save " + sceneName).AddComponent<GameSave>();
            thisSave.sceneName = sceneName;
        }

        thisSave.time = currentTime;
        thisSave.moderator = currentModerator;
        thisSave.uranAtomPositions = positions.ToArray();
        thisSave.uranAtomRotations = rotations.ToArray();
    }
}
