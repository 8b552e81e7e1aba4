/*
 * Flies a ship directly from player input. Two gear boxes supply lift and forward thrust, and the
 * horizontal axis drives a steering value. FixedUpdate turns these into forces, a yaw torque and a
 * torque that rights the ship. Input is read only while playerControlled is set, but the forces
 * use the last outputs either way. Each frame a debug label shows the control and motion values,
 * and hard collisions are only logged.
 */
using System.Linq;
using UnityEngine;

namespace AirshipAlternate {
    public class Airship : MonoBehaviour, IControllable {
        [SerializeField] private new Rigidbody rigidbody;
        [Header("this will be multiplied by gravity & mass")]
        [SerializeField] private Vector2 liftRange = new Vector2(1f, 10f);
        [SerializeField] private GearBox liftGearBox;
        [SerializeField] private GearBox thrustGearBox;
        [SerializeField] private float maximumTurningTorque = 10f;
        [SerializeField] private float collisionImpulseDamageThreshold = 100f;
        [Tooltip("Rate at which steering returns to forward. 0.1 would mean it takes 10 seconds from full left")]
        [SerializeField] private float steeringZeroingRate = .1f;
        [SerializeField] private float stabilization = .5f;
        
        private float throttle;
        private float liftInput;
        private float steering;
        [SerializeField] private bool playerControlled;

        [SerializeField] private TMPro.TextMeshProUGUI debugUi;

        private Vector3 velocityFlat;
        public Vector3 VelocityFlat => velocityFlat;
        public float LandSpeed => velocityFlat.magnitude;
        
        private void Awake() {
            liftGearBox.Init();
            // -gravity.y times mass is the upward force that balances the ship's weight; for
            // example, mass 100 gives 981 N.
            liftGearBox.MultiplyOutputs(-Physics.gravity.y * rigidbody.mass);
            thrustGearBox.Init();

            // Squared once so it can be compared with impulse.sqrMagnitude without a square root.
            collisionImpulseDamageThreshold *= collisionImpulseDamageThreshold;
        }

        public void ReleaseControl() => playerControlled = false;
        public void TakeControl() => playerControlled = true;

        private void Update() {
            if (playerControlled) {
                UpdateControls();
            }
            
            debugUi.text = string.Format("Throttle: {0}\nLift: {1}\nSteering: {2}\n\nVelocity: {3}\nAngular: {4}\nAltitude: {5}\nLandSpeed: {6}",
                thrustGearBox.CurrentOutput, liftGearBox.CurrentOutput, steering, rigidbody.velocity,
                rigidbody.angularVelocity, transform.position.y.ToString("f2"), LandSpeed.ToString("f2"));

        }

        private void UpdateControls() {
            liftGearBox.Update();
            thrustGearBox.Update();
            
            float steeringInput = Input.GetAxis("Horizontal");
            
            if (steeringInput != 0f) {
                // Holding full input moves steering by 1 per second, so going from centre to full
                // lock takes one second; steering recentres only when there is no input.
                steering = Mathf.Clamp(steering + steeringInput * Time.deltaTime, -1, 1);
            } else if (steering != 0f) {
                steering = Mathf.MoveTowards(steering, 0f, steeringZeroingRate * Time.deltaTime);
            }
        }

        private void FixedUpdate() {
            if (thrustGearBox.CurrentOutput != 0) {
                // Thrust acts along the ship's local forward axis, while lift below acts along
                // world up.
                rigidbody.AddRelativeForce(0, 0, thrustGearBox.CurrentOutput, ForceMode.Force);
            }

            rigidbody.AddForce(0, liftGearBox.CurrentOutput, 0, ForceMode.Force);
            
            if (steering != 0f) {
                rigidbody.AddRelativeTorque(0, maximumTurningTorque * steering, 0, ForceMode.Force);
            }

            Stabilization();

            // Keeps only the horizontal velocity, which LandSpeed measures.
            velocityFlat = rigidbody.velocity;
            velocityFlat.y = 0;
        }

        private void Stabilization() {
            // The rotation from the ship's up to world up gives the tilt as an angle in degrees
            // and an axis. A torque along that axis, scaled by stabilization, rights the ship
            // harder the more it leans; for example, 10 degrees with 0.5 gives an angular
            // acceleration of 5.
            Quaternion q = Quaternion.FromToRotation(rigidbody.transform.up, Vector3.up);
            q.ToAngleAxis(out float angle, out Vector3 axis);
            rigidbody.AddTorque(axis.normalized * angle * stabilization, ForceMode.Acceleration);
        }

        private void OnCollisionEnter(Collision other) {
            // collision damage
            float mag = other.impulse.sqrMagnitude;
            if (mag > collisionImpulseDamageThreshold) {
                Debug.Log($"{Time.timeSinceLevelLoad}: Crash damage. Mag was={mag}");
            }
        }
    }
}
