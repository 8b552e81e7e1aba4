/*
 * Lowers the balloon's rest altitude at a fixed rate per second for as long as it exists;
 * repairing it destroys it.
 */
using UnityEngine;

namespace Airship {
    public class BalloonLeak : MonoBehaviour, IRepairable {
        [SerializeField] float restAltitudeChangeRate = -1.0f;

        private Balloon balloon;

        public bool IsDamaged => true;

        void Awake() {
            // Stays disabled until Init supplies a balloon, so Update can't run without one.
            if (!balloon) {
                enabled = false;
            }
        }
        
        public void Init(Balloon balloon) {
            this.balloon = balloon;
            enabled = true;
            Debug.Log("Leak spawned and init");
        }

        void Update() {
            balloon.ModRestingAltitude(restAltitudeChangeRate * Time.deltaTime, 999f);
        }
        
        public void Repair() {
            Destroy(gameObject);
        }
    }
}
