/*
 * Each frame, eases t toward 1 in the Planning state and toward 0 otherwise, holding the target
 * during PauseMenu, then places every child of uiParent between the same-index children of
 * uiGameState and uiBlueprintState.
 */
using UnityEngine;

public class UISwitch : MonoBehaviour
{
    private float t;

    private float targetT;
    
    public float changeSpeed;

    public AnimationCurve animationCurve;

    public RectTransform uiParent;
    public RectTransform uiGameState;
    public RectTransform uiBlueprintState;

    void Update()
    {
        if (GameManager.s == null) return;
        if (GameManager.s.gameState != GameState.PauseMenu)
        {
            targetT = GameManager.s.gameState == GameState.Planning ? 1 : 0;
        }
        t = Mathf.MoveTowards(t, targetT, changeSpeed * Time.deltaTime);

        for (int i = 0; i < uiParent.childCount; i++)
        {
            // The curve reshapes t's linear motion, and LerpUnclamped lets curve values outside
            // 0–1 overshoot either layout.
            var pos = Vector3.LerpUnclamped(uiGameState.GetChild(i).position, uiBlueprintState.GetChild(i).position,
                animationCurve.Evaluate(t));

            uiParent.GetChild(i).position = pos;
        }
    }
}
