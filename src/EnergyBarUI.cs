/*
 * Swings a gauge needle between two reference orientations, moving its fraction toward the
 * requested target at arrowSpeed per second; GameManager sets the target from the atom count.
 */
using UnityEngine;

public class EnergyBarUI : MonoBehaviour
{
    public float arrowSpeed;
    public RectTransform arrowPivot;
    public RectTransform minRot;
    public RectTransform maxRot;
    float percentage;
    float targetPercentage;

    public void SetPercentage(float target) {
        targetPercentage = target;
    }

    void Update() {
        arrowPivot.up = Vector3.Slerp(minRot.up, maxRot.up, percentage);
        percentage = Mathf.MoveTowards(percentage, targetPercentage, arrowSpeed * Time.deltaTime);
    }
}
