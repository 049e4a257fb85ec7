using UnityEngine;

public class UIRotationController : MonoBehaviour
{
    [SerializeField] public float rotationSpeed = 40;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about the screen axis at rotationSpeed degrees per second.
        transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }
}
