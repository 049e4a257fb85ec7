using UnityEngine;

public class UIRotationController : MonoBehaviour
{
    [SerializeField] public float rotationSpeed = 40;

    // Start is called before the first frame update
    void Start()
    {
        // Sign of a positive constant is 1, so the speed keeps its inspector value.
        rotationSpeed *= Mathf.Sign(0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about the screen axis at rotationSpeed degrees per second.
        transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }
}
