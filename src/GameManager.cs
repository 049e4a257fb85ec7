/*
 * Holds the scene-wide game state and sets time scale from it. Pause freezes time and idle states
 * run at normal speed. During Game it applies forced slowdowns, right-click slow motion paid from
 * timeChargeBar, and the win check. StartGame saves the inventory, sizes both charge bars and
 * swaps blueprints for counted atoms. Each AddEnergy call lowers that count and updates the gauge
 * until zero means a win.
 */
using UnityEngine;
using UnityEngine.Events;

public enum GameState
{
    Planning, Dummy, Game, Win, GameOver, Spawning, Transition, PauseMenu
}

public class GameManager : MonoBehaviour
{
    public static GameManager s { get; protected set; }
    public bool winnable = true;
    public float energyDepletion;
    public float totalEnergy;
    public float maxEnergy;
    public float maxForcedSlowdownTime = 0.2f;
    public bool isSlowedDown { get; protected set; }
    public bool isForcedToSlowDown { get; protected set; }
    private float forcedSlowdownTimer;
    public AnimationCurve forcedSlowdownCurve;
    public float slowdownRatio;
    public ChargeBarController timeChargeBar;
    public ChargeBarController moderatorChargeBar;
    public float maxChargeTime;
    public float maxModeratorTime;
    public GameState gameState { get; protected set; }
    private int numberOfUransAtStart;
    private int numberOfUrans;
    public EnergyBarUI energyBar;
    public UnityEvent onWin;
    public UnityEvent onGameOver;
    public UnityEvent onSlowDown;

    private void Awake()
    {
        // The first instance becomes s and later ones destroy their GameObject; the state change
        // and time reset below still run on a duplicate.
        if (s == null) {
            Debug.Log("Creating Game Manager");
            s = this;
        }
        else {
            Debug.LogWarning("Multiple game managers. Killing myself.");
            Destroy(this.gameObject);
        }
        
        ChangeGameState(GameState.Planning);
        Debug.Log(gameState);
        // Time.timeScale is global and survives scene loads, so a reload from pause or slow motion
        // would otherwise start frozen or slowed.
        Time.timeScale = 1f;
    }

    private void Start()
    {
        var tutorial = FindObjectOfType<TutorialSequence>();
        if (tutorial != null)
        {
            onSlowDown.AddListener(() => tutorial.SetConditionOnCurrentLineTrue("SlowDown"));
        }
    }

    /// <summary>
    /// Clearing s before destroying lets a new manager's Awake claim it.
    /// </summary>
    public void DestroySingleton() {
        s = null;
        DestroyImmediate(this.gameObject);
    }

    void Update()
    {
        if (gameState == GameState.PauseMenu) {
            Time.timeScale = 0;
            return;
        }

        // Spawning matches none of these checks and leaves time scale as it was.
        if (gameState == GameState.Win || gameState == GameState.Planning || gameState == GameState.GameOver || gameState == GameState.Transition) {
            Time.timeScale = 1;
            return;
        }
        
        if (gameState == GameState.Game)
        {
            // The flag is read before the countdown, so the curve is still evaluated on the frame
            // the timer reaches zero.
            isForcedToSlowDown = forcedSlowdownTimer > 0f;
            forcedSlowdownTimer = Mathf.Clamp(forcedSlowdownTimer - Time.deltaTime, 0f, float.MaxValue);
            if (isForcedToSlowDown) {
                // Curve input runs from 0 to 1: with max 0.2, a timer of 0.2 gives 0, 0.1 gives
                // 0.5 and 0 gives 1.
                Time.timeScale = forcedSlowdownCurve.Evaluate(1 - forcedSlowdownTimer/maxForcedSlowdownTime);
            }
            else {
                // Right-click toggles slow motion; switching it off starts the bar's release
                // cooldown, which clears isCharged and so ends the slowdown in the check below.
                if (Input.GetMouseButtonDown(1)) {
                    if (isSlowedDown) {
                        timeChargeBar.StartReleaseCooldown();
                    }
                    isSlowedDown = !isSlowedDown;
                    Time.timeScale = timeChargeBar.isCharged && isSlowedDown ? slowdownRatio : 1;
                }
                // The bar drains by scaled deltaTime, so at slowdownRatio 0.5 one real second
                // costs half a second of charge.
                if (isSlowedDown && timeChargeBar.isCharged) {
                    timeChargeBar.DepleteChargeBar();
                    onSlowDown.Invoke();
                }
                else {
                    // Once the bar runs out or cools down, slow motion drops and must be toggled
                    // on again.
                    isSlowedDown = false;
                    Time.timeScale = 1;
                }
            }
            if (winnable)
                CheckWinConditions();
        }
    }
    
    public void StartGame() {
        if (gameState == GameState.Game)
            return;
        ChangeGameState(GameState.Game);
        var inventory = FindObjectOfType<InventoryManager>();
        SaveGame(inventory);
        // inventory.currentTime 0.25 with maxChargeTime 8 gives 6 seconds of slow motion.
        timeChargeBar.maxUsageTime = maxChargeTime * (1 - inventory.currentTime);
        moderatorChargeBar.maxUsageTime = maxModeratorTime;
        timeChargeBar.Init();
        // The moderator bar keeps full capacity but starts partly full: currentModerator 0.5 with
        // max 10 starts at 5.
        moderatorChargeBar.Init((1 - inventory.currentModerator) * maxModeratorTime);
        // Needs a BlueprintToGameSwitch on this same GameObject.
        numberOfUransAtStart = GetComponent<BlueprintToGameSwitch>().TransformBlueprintToGame();
        numberOfUrans = numberOfUransAtStart;
    }

    internal void GameOver()
    {
        onGameOver.Invoke();
        ChangeGameState(GameState.GameOver);
    }

    public void SaveGame(InventoryManager inventory)
    {
        inventory.SaveGame();
    }

    public void CheckWinConditions() {
        // Checked every Game frame; after the switch to Win, Update returns early, so onWin fires
        // once.
        if (numberOfUrans == 0) {
            onWin.Invoke();
            ChangeGameState(GameState.Win);
        }
    }
    
    public void AddEnergy(float radiatedEnergy) {
        numberOfUrans--;

        // With 4 atoms at start, the first call leaves 3 and sets the gauge to 0.25.
        float percentage = 1 - (float)numberOfUrans / numberOfUransAtStart;
        energyBar.SetPercentage(percentage);
    }

    public void ForceToSlowDown() {
        // Resets the timer to full, so a call during a forced slowdown restarts its curve.
        forcedSlowdownTimer = maxForcedSlowdownTime;
    }

    public void ChangeGameState(GameState newState) {
        gameState = newState;
    }

}
