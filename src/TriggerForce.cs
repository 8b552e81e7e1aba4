/*
 * Each physics step, pushes any rigidbody overlapping this trigger along this object's forward
 * axis, applying the force at the point of the body's bounds nearest this object, so off-centre
 * pushes can also spin it.
 */
using UnityEngine;

public class TriggerForce : MonoBehaviour
{
    [SerializeField]
    private float magnitude = 100;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.attachedRigidbody != null)
        {
            other.attachedRigidbody.AddForceAtPosition(transform.forward * magnitude, other.attachedRigidbody.ClosestPointOnBounds(transform.position));
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawLine(transform.position, transform.position + transform.forward);
    }
}
