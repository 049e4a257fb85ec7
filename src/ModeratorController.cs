using UnityEngine;
using UnityEngine.Events;

public class ModeratorController : MonoBehaviour
{
    public GameObject waterAtomPrefab;
    public int spawnAmount = 1;
    public float spawnRadius = 1.0f;
    private Camera mainCamera;
    public ChargeBarController barController;
    public UnityEvent onSpawn;

    void Start()
    {

        mainCamera = Camera.main;
    }

    void Update()
    {
        // Releasing Space after use starts the bar's cooldown. A release is read once a frame,
        // since a frame may run no physics step or several.
        if (GameManager.s != null && GameManager.s.gameState == GameState.Game && Input.GetKeyUp(KeyCode.Space) && barController.isCharged)
        {
            barController.StartReleaseCooldown();
        }
    }

    void FixedUpdate()
    {

        if (GameManager.s == null)
            return;

        if (GameManager.s.gameState != GameState.Game)
            return;

        // Water spawns every physics step while Space is held and the bar is charged with usage
        // time left, each spawn draining the bar.
        if (Input.GetKey(KeyCode.Space) && barController.isCharged && barController.currentUsageTime > 0)
        {
            barController.DepleteChargeBar();

            Vector3 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);

            for (int i = 0; i < spawnAmount; i++)
            {
                // Each water atom lands at a random point within spawnRadius of the cursor.
                Vector2 randomOffset = Random.insideUnitCircle * spawnRadius;
                Vector2 spawnPosition = mousePosition + new Vector3(randomOffset.x, randomOffset.y, 0);

                // Set the mouse position z-coordinate to 0
                mousePosition.z = 0;

                Instantiate(waterAtomPrefab, spawnPosition, Quaternion.identity);
            }

            onSpawn.Invoke();
        }
    }
}
