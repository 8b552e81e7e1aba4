/*
 * Moves the balloon's target rest altitude up or down, at a rate read from a curve of the
 * dashboard lift throttle, while the ignition is on and the pump runs. PutInSlot wires the
 * ignition switch to SetPowered and the lift control to SetThrottle. SetThrottle sets the rate,
 * the energy draw and the state, and Update then applies that rate each frame through
 * Balloon.ModRestingAltitude. The state machine stops the energy draw while the balloon sits at
 * maximumAltitude, and it lets lowering go on when the ignition is on but the pump can't power up.
 */
using UnityEngine;

namespace Airship {
    public class AirPump : PoweredAirshipComponent {
        [SerializeField] private float maximumAltitude = 200f;
        [SerializeField] private AnimationCurve energyConsumptionCurve;
        [SerializeField] private AnimationCurve restAltitiudeChangeRateCurve;

        private Balloon balloon;
        private float currentRestAltitudeChangeRate;
        
        private float throttle;

        private States state;

        /// <summary>
        /// Draw at full throttle; Degradation uses it to size the component's health.
        /// </summary>
        public override float PeakEnergyConsumptionRate => energyConsumptionCurve.Evaluate(1f);

        private enum States {
            Idle, IncreasingLift, IncreasingLiftHitMaxAltitude, ReducingLift
        }
        
        protected override void Awake() {
            base.Awake();
        }

        public override void PutInSlot(ItemSlot slot) {
            base.PutInSlot(slot);
            
            balloon = componentSlot.ShipRigidbody.GetComponent<Balloon>();

            componentSlot.Dashboard.IgnitionLift.OnStateChange += SetPowered;
            componentSlot.Dashboard.Lifting.OnChange += SetThrottle;
            // Applies the control's current position at once, so rate and state are right before
            // the first change event.
            SetThrottle(componentSlot.Dashboard.Lifting.NormalizedValue);

            componentSlot.Dashboard.BalloonDisplay.SetMaxAltitude(maximumAltitude);
            
            if (componentSlot.Dashboard.IgnitionLift.IsOn) {
                PowerOn();
            }
        }

        /// <summary>
        /// Unsubscribes first because base.RemoveFromSlot clears componentSlot, after which the
        /// dashboard can't be reached.
        /// </summary>
        public override void RemoveFromSlot() {
            componentSlot.Dashboard.IgnitionLift.OnStateChange -= SetPowered;
            componentSlot.Dashboard.Lifting.OnChange -= SetThrottle;
            
            base.RemoveFromSlot();
        }

        public void SetThrottle(float throttle) {
            this.throttle = throttle;
            
            currentRestAltitudeChangeRate = restAltitiudeChangeRateCurve.Evaluate(throttle);
            energyConsumptionRate = energyConsumptionCurve.Evaluate(throttle);

            // A rate of exactly 0 idles, a positive rate raises and a negative rate lowers; any
            // throttle change also leaves the ceiling state, with energyConsumptionRate just
            // restored from the curve.
            state = currentRestAltitudeChangeRate switch {
                0 => States.Idle,
                > 0 => States.IncreasingLift,
                _ => States.ReducingLift
            };
        }

        protected override void Update() {
            base.Update();
            
            if (IsRunning) {
                switch (state) {
                    case States.Idle:
                        break;
                    case States.IncreasingLift:
                        balloon.ModRestingAltitude(currentRestAltitudeChangeRate * Time.deltaTime, maximumAltitude);
                        // ModRestingAltitude clamps with Mathf.Min to exactly maximumAltitude, so
                        // this float equality holds once the ceiling is reached.
                        if (balloon.RestAltitude == maximumAltitude) {
                            // Stops drawing power while pinned at the ceiling; the rate comes back
                            // when raising resumes.
                            energyConsumptionRate = 0;
                            state = States.IncreasingLiftHitMaxAltitude;
                        }
                        break;
                    case States.IncreasingLiftHitMaxAltitude:
                        // Resumes raising and drawing power once something else, such as a leak,
                        // has lowered the rest altitude below the ceiling.
                        if (balloon.RestAltitude < maximumAltitude) {
                            energyConsumptionRate = energyConsumptionCurve.Evaluate(throttle);
                            state = States.IncreasingLift;
                        }
                        break;
                    case States.ReducingLift:
                        // The balloon's own minimum floors the negative change; the ceiling
                        // argument has no effect when lowering.
                        balloon.ModRestingAltitude(currentRestAltitudeChangeRate * Time.deltaTime, maximumAltitude);
                        break;
                }
            }
            else if (IsInComponentSlot && componentSlot.Dashboard.IgnitionLift.IsOn) {
                PowerOn();
                if (!IsRunning && state == States.ReducingLift) {
                    // a leak or other damage has initiated a decrease in altitude
                    // but the pump wasn't technically on because there's not enoug energy, so we have to make it do the lowering
                    balloon.ModRestingAltitude(currentRestAltitudeChangeRate * Time.deltaTime, maximumAltitude);
                }
            }
        }
    }
}
