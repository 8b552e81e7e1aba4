/*
 * Keeps a balloon and gondola aloft by lifting the balloon with their combined weight, scaled by
 * liftMultiplier, plus optional thrust.
 */
using UnityEngine;

public class TestBalloon : MonoBehaviour
{
    
    [SerializeField]
    private Rigidbody balloonRigidbody;
    [SerializeField]
    private Rigidbody gondolaRigidbody;
    [SerializeField]
    private float thrust = 100;
    [SerializeField]
    private float thrustMultiplier = 1;
    [SerializeField]
    private float liftMultiplier = 1;
    [SerializeField]
    private Transform thrustTransform;
    
    float neutralLift;
    void Start()
    {
        // With gravity -9.81 and masses 10 and 90, lift is 981 N, which at multiplier 1 cancels
        // the weight of both bodies.
        neutralLift = -Physics.gravity.y * (balloonRigidbody.mass + gondolaRigidbody.mass);
        gondolaRigidbody.centerOfMass = new Vector3(0, 1.5f, 0);
        
    }

    void FixedUpdate()
    {
        balloonRigidbody.AddForce(0, neutralLift * liftMultiplier, 0, ForceMode.Force);
        if (thrustMultiplier != 0)
        {
            balloonRigidbody.AddForceAtPosition(thrustTransform.forward * thrust * thrustMultiplier, thrustTransform.position);
        }
    }
}
