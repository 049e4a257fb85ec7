/*
 * Places three transforms whenever gizmos are drawn. The first sits at radius on the side opposite
 * hitPosition, and the other two are that offset rotated by +angle and -angle about z; with angle
 * 30 they sit 30 degrees either side. futureNeutrons needs at least three entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewUran : MonoBehaviour
{
    public List<Transform> futureNeutrons;
    public Transform hitPosition;
    public float radius;
    public float angle;

    private void OnDrawGizmos() {
        Vector3 normal = (hitPosition.position - transform.position).normalized;

        futureNeutrons[0].position = transform.position - normal * radius;
        futureNeutrons[1].position = transform.position - Quaternion.Euler(new Vector3(0,0,angle)) * normal * radius;
        futureNeutrons[2].position = transform.position - Quaternion.Euler(new Vector3(0,0,-angle)) * normal * radius;
    }
}
