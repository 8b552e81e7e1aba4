/*
 * Holds the ship's target rest altitude and, each physics step, pushes the rigidbody toward it
 * with a vertical force that grows below the target and fades above it. Pumps and leaks change the
 * target through ModRestingAltitude, which also updates the dashboard. Hard collisions reported by
 * DamageControl spawn a BalloonLeak at the contact point, at most once per leakOccuranceDelay
 * seconds.
 */
using UnityEngine;

namespace Airship {
    public class Balloon : MonoBehaviour {
        [SerializeField] private Rigidbody balloonRigidbody;
        [SerializeField] private Dashboard.ControlDashboard dashboard;
        [SerializeField] private DamageControl damageControl;
        [SerializeField] private Transform balloonRoot;
        [SerializeField] private GameObject airLeakPrefab;
        [SerializeField] private float minimumRestAltitude = -1000f;

        [Header("Damage related")]
        [SerializeField] private float leakOccuranceDelay = 10f;
        [SerializeField] private float collisionImpulseDamageThreshold = 1000f;

        [Header("bouyancy stuff")]
        [SerializeField] private float bouyancy = 10f;
        [SerializeField] private float buffer = 10f;

        private float nextPossibleLeakTime;
        private float neutralLift;

        [field: SerializeField] public float RestAltitude { get; private set; }

        private void Awake() {
            // Upward force that exactly cancels gravity; for example, gravity -9.81 and mass 100
            // give 981 N.
            neutralLift = -Physics.gravity.y * balloonRigidbody.mass;
            // Squared once so it can be compared with impulse.sqrMagnitude; a threshold of 1000
            // becomes 1,000,000.
            collisionImpulseDamageThreshold *= collisionImpulseDamageThreshold;
            damageControl.OnCollision += OnAirshipCollision;
        }

        private void Start() {
            dashboard.BalloonDisplay.SetRestAltitude(RestAltitude);
        }

        public void ModRestingAltitude(float mod, float pumpLimit) {
            // Only raising is capped by the caller's limit; lowering stops at minimumRestAltitude
            // whatever limit is passed.
            if (mod > 0f) {
                RestAltitude = Mathf.Min(RestAltitude + mod, pumpLimit);
            }
            else {
                RestAltitude = Mathf.Max(RestAltitude + mod, minimumRestAltitude);
            }

            dashboard.BalloonDisplay.SetRestAltitude(RestAltitude);
        }

        private void FixedUpdate() {
            float altitude = balloonRigidbody.position.y;

            if (altitude < RestAltitude) {
                // With buffer 10 and bouyancy 10, being 5 below gives t = 0.5 and a lift of 5.5
                // times neutral; at 10 or more below, the lift is 10 times neutral.
                float t = Mathf.Clamp01((RestAltitude - altitude) / buffer);
                balloonRigidbody.AddForce(0f, Mathf.Lerp(neutralLift, neutralLift * bouyancy, t), 0f, ForceMode.Force);
            }
            else {
                // Above the target the lift fades to zero over buffer, so at 10 above with buffer
                // 10 gravity alone pulls the ship down; at exactly the target the lift is neutral.
                float t = Mathf.Clamp01((altitude - RestAltitude) / buffer);
                balloonRigidbody.AddForce(0f, Mathf.Lerp(neutralLift, 0f, t), 0f, ForceMode.Force);
            }
        }

        private void OnAirshipCollision(Collision collision) {
            if (Time.timeSinceLevelLoad < nextPossibleLeakTime) {
                return;
            }

            if (collision.impulse.sqrMagnitude < collisionImpulseDamageThreshold) {
                return;
            }

            ContactPoint contact = collision.contacts[0];
            // Only contacts at or above the balloon root's height puncture the balloon.
            if (contact.point.y < balloonRoot.position.y) {
                return;
            }

            GameObject leak = Instantiate(airLeakPrefab, contact.point, Quaternion.LookRotation(-contact.normal, Vector3.up));
            leak.transform.SetParent(transform, true);
            leak.GetComponent<BalloonLeak>().Init(this);

            nextPossibleLeakTime = Time.timeSinceLevelLoad + leakOccuranceDelay;
        }
    }
}
