using UnityEngine;

/// <summary>
/// Holds a planned layout and survives scene loads so it can be restored on restart.
/// </summary>
public class GameSave : MonoBehaviour
{
    public string sceneName;
    public float time;
    public float moderator;
    public Vector3[] uranAtomPositions;
    public Quaternion[] uranAtomRotations;
    // Start is called before the first frame update
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
