/*
 * Pushes the ship upward while running, with a force set by the dashboard lift throttle, and draws
 * energy at a rate from a second curve of the same throttle. The ignition switch powers it through
 * SetPowered. Update keeps retrying PowerOn while the ignition is on, so the unit restarts once
 * energy returns. Powering off plays a sound only if the unit was running.
 */
using Airship.Dashboard;
using UnityEngine;

namespace Airship {
    public class LiftUnit : PoweredAirshipComponent {
        private float neutralLiftForce;
        
        [Header("Lift Vars")]
        [SerializeField] private Vector3 offset = new(0, 4f, 0);
        [SerializeField] private AnimationCurve energyConsumptionCurve;
        [SerializeField] private AnimationCurve liftMultiplierCurve;
        
        [Header("Audio")]
        [SerializeField] private AudioClip powerOffSound;
        
        private float currentLiftForce;

        protected override void Awake() {
            base.Awake();
        }

        public override void PutInSlot(ItemSlot slot) {
            base.PutInSlot(slot);

            // Must be set before SetThrottle below, which scales it; for example, mass 500 and
            // gravity -9.81 give 4905 N, so a multiplier of 1 hovers and anything above 1 climbs.
            neutralLiftForce = -Physics.gravity.y * componentSlot.ShipRigidbody.mass;
            currentLiftForce = neutralLiftForce;

            componentSlot.Dashboard.IgnitionLift.OnStateChange += SetPowered;
            componentSlot.Dashboard.Lifting.OnChange += SetThrottle;
            SetThrottle(componentSlot.Dashboard.Lifting.NormalizedValue);
            
            if (componentSlot.Dashboard.IgnitionLift.IsOn) {
                PowerOn();
            }
        }

        public override void RemoveFromSlot() {
            componentSlot.Dashboard.IgnitionLift.OnStateChange -= SetPowered;
            componentSlot.Dashboard.Lifting.OnChange -= SetThrottle;
            
            base.RemoveFromSlot();
        }

        public void SetThrottle(float throttle) {
            currentLiftForce = neutralLiftForce * liftMultiplierCurve.Evaluate(throttle);
            energyConsumptionRate = energyConsumptionCurve.Evaluate(throttle);
        }

        public override void PowerOff() {
            if (IsRunning) {
                SoundManager.PlayEffect(powerOffSound, transform.position);
            }
            
            base.PowerOff();
        }

        protected override void Update() {
            base.Update();
            if (IsInSlot && !IsRunning && componentSlot.Dashboard.IgnitionLift.IsOn) {
                PowerOn();
            }
        }

        private Vector3 ShipCenter => componentSlot.ShipRigidbody.position + componentSlot.ShipRigidbody.centerOfMass;
        
        private void FixedUpdate() {
            if (IsRunning) {
                // Applied straight up in world space, whatever the ship's tilt.
                componentSlot.ShipRigidbody.AddForce(0, currentLiftForce, 0f, ForceMode.Force);
            }
        }
    }
}
