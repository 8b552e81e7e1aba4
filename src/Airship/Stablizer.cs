/*
 * Applies torque each physics step that turns the ship's up axis back toward world up, in
 * proportion to the tilt angle.
 */
using UnityEngine;

namespace Airship
{
    public class Stablizer : MonoBehaviour
    {
        [SerializeField] private Rigidbody rigidbody;
        [SerializeField] private float stabilization = 0.5f;

        private void Awake()
        {
        }

        private void FixedUpdate()
        {
            Quaternion delta = Quaternion.FromToRotation(rigidbody.transform.up, Vector3.up);
            // ToAngleAxis gives degrees, so a 10 degree tilt with a stabilization of 0.5 yields an
            // angular acceleration of 5 about the correcting axis.
            delta.ToAngleAxis(out float angle, out Vector3 axis);
            rigidbody.AddTorque(axis.normalized * angle * stabilization, ForceMode.Acceleration);
        }
    }
}
