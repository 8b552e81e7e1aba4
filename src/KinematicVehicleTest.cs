/*
 * A test mover that pushes a rigidbody along its forward axis from the vertical input axis, and
 * logs the first contact point of each collision.
 */
using UnityEngine;

public class KinematicVehicleTest : MonoBehaviour
{
    [SerializeField] private float speed = 10;
    [SerializeField] private Rigidbody rigidbody;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        float axis = Input.GetAxis("Vertical");
        if(axis != 0)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step. At speed 10, full input
            // and a 0.02 step, each step moves 0.2 units.
            rigidbody.MovePosition(transform.position + (transform.forward * (axis * speed * Time.deltaTime)));
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        Debug.Log($"Collision occured at {other.contacts[0].point}");
    }
}
