/*
 * Replaces every active AtomBlueprint with a new objectToSpawn at the same position and rotation,
 * destroys the blueprint and returns the count, which GameManager uses as its starting atom total.
 */
using UnityEngine;

public class BlueprintToGameSwitch : MonoBehaviour
{
    public GameObject objectToSpawn;

    public AtomBlueprint[] FindAllUranAtomBlueprints() {
        return FindObjectsByType<AtomBlueprint>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
    }

    public int TransformBlueprintToGame() {
        var blueprints =  FindAllUranAtomBlueprints();
        foreach (var bp in blueprints) {
            var uranAtom = Instantiate(objectToSpawn);
            uranAtom.transform.position = bp.transform.position;
            uranAtom.transform.rotation = bp.transform.rotation;
            Destroy(bp.gameObject);
        }
        return blueprints.Length;
    }
}
