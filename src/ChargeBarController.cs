/*
 * A usage meter that drains while its owner calls DepleteChargeBar each frame and refills at
 * rechargeRate otherwise. After being emptied or released it locks for a cooldown. GameManager
 * uses it as the slow-motion budget and resets its capacity through Init at game start; the slider
 * shows the remaining fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargeBarController : MonoBehaviour
{
    public Slider chargeBar;
    public float maxUsageTime = 10f;        // Maximum charge time
    public float currentUsageTime;           // Current charge time
    public float currentCooldownTime;
    public float fullDepletionCooldownTime = 5f; // How long it takes to recharge after using all charge
    public float releasedCooldownTime = 1f;
    public bool rechargable = true;
    public float rechargeRate = 2f;
    public bool isCharged;            // Whether the charge bar is fully charged
    private bool isDepleting = false;

    public void Start() {
        chargeBar = GetComponentInChildren<Slider>();
        Init();
    }

    public void Init() {
        currentUsageTime = maxUsageTime;
        isCharged = true;
    }

    public void Init(float usageTime) {
        currentUsageTime = usageTime;
        isCharged = true;
    }

    public void Update()
    {
        if (GameManager.s == null)
            return;

        // isDepleting is cleared at the end of each Update, so a frame with a DepleteChargeBar
        // call since the last Update gets no refill; refilling also waits out cooldowns and forced
        // slowdowns.
        if (rechargable && isCharged && !isDepleting && !GameManager.s.isForcedToSlowDown) {
            Recharge();
        }

        isDepleting = false;
        chargeBar.value = currentUsageTime / maxUsageTime;
    }

    public void DepleteChargeBar() {
        isDepleting = true;
        currentUsageTime -= Time.deltaTime;

        // Dropping below zero starts the long cooldown; stopping earlier coroutines means only the
        // latest cooldown can re-enable the bar.
        if (currentUsageTime < 0f) {
            isCharged = false;
            StopAllCoroutines();
            StartCoroutine(SpawnCooldown(fullDepletionCooldownTime));
        }
    }

    public void StartReleaseCooldown() {
        isCharged = false;
        StopAllCoroutines();
        StartCoroutine(SpawnCooldown(releasedCooldownTime));
    }

    void Recharge() {
        // With rechargeRate 2, one idle second restores two seconds of usage, capped at
        // maxUsageTime.
        currentUsageTime += Time.deltaTime * rechargeRate;
        currentUsageTime = Mathf.Min(currentUsageTime, maxUsageTime);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so under slow motion the cooldown lasts longer in real
    /// time.
    /// </summary>
    private System.Collections.IEnumerator SpawnCooldown(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isCharged = true;
    }
}
