/*
 * Engine that pushes the ship's rigidbody forward. Its force is scaled by a spin-up power level,
 * the throttle lever through gearCurve, and the steering lever through a per-side rudder factor.
 * Placing it in a component slot subscribes it to the dashboard's propulsion ignition, throttle
 * and steering and syncs their current values. Removing it unsubscribes from the same three. While
 * damaged, thrust is reduced and energy use is raised.
 */
using UnityEngine;

namespace Airship
{
    public class PropulsionUnit : PoweredAirshipComponent
    {
        [SerializeField] private float force = 50f;
        [SerializeField] private float spinUpTime = 10f;
        [SerializeField] private float spinDownTime = 2.5f;

        [Header("Propulsion Vars")]
        [Tooltip("This is matched with the gears, so keep that in mind")]
        [SerializeField] private AnimationCurve energyConsumptionCurve;
        [SerializeField] private AnimationCurve gearCurve;

        [Header("Damage")]
        [SerializeField] private float damagedThrustMultiplier = 0.75f;
        [SerializeField] private float damagedEnergyConsumptionMultiplier = 1.5f;

        private Quaternion rudderRotation;
        private float spinUpRate;
        private float spinDownRate;
        private Vector3 forceOffset;
        private float throttle;
        private float steerFactor;
        private HorizontalPositions horizontalPosition;

        /// <summary>
        /// The peak is the energy curve's value at full throttle, not the base rate.
        /// </summary>
        public override float PeakEnergyConsumptionRate => energyConsumptionCurve.Evaluate(1f);

        private Vector3 rigidbodyCenter => componentSlot.ShipRigidbody.position + componentSlot.ShipRigidbody.centerOfMass;

        public float Power { get; private set; }

        /// <summary>
        /// Combines the spin-up power, the throttle curve value and the steering factor, for
        /// example 0.8 × 0.5 × 0.5 = 0.2.
        /// </summary>
        public float ThrottledPower => Power * throttle * steerFactor;

        protected override void Awake()
        {
            base.Awake();
            // Power changes by 1/spinUpTime per second, so the default of 10 s gives 0.1 per
            // second while spinning up. The default spin-down of 2.5 s gives 0.4 per second.
            spinUpRate = 1 / spinUpTime;
            spinDownRate = 1 / spinDownTime;
            steerFactor = 1;
        }

        public override void PutInSlot(ItemSlot slot)
        {
            base.PutInSlot(slot);

            if(IsInComponentSlot)
            {
                forceOffset = transform.position - rigidbodyCenter;
                forceOffset.y = 0;

                componentSlot.Dashboard.IgnitionPropulsion.OnStateChange += SetPowered;
                componentSlot.Dashboard.Throttle.OnChange += SetThrottle;
                SetThrottle(componentSlot.Dashboard.Throttle.NormalizedValue);
                componentSlot.Dashboard.Steering.OnChange += SetRudder;
                // The item slot's local x decides which side the engine is on. Exactly zero counts
                // as center.
                if (itemSlot.transform.localPosition.x == 0)
                {
                    horizontalPosition = HorizontalPositions.Center;
                }
                else if (itemSlot.transform.localPosition.x > 0)
                {
                    horizontalPosition = HorizontalPositions.Right;
                }
                else
                {
                    horizontalPosition = HorizontalPositions.Left;
                }
                SetRudder(componentSlot.Dashboard.Steering.NormalizedValue);

                // Powers on right away when the ignition is already on at install time, because no
                // state-change event will arrive for it.
                if(componentSlot.Dashboard.IgnitionPropulsion.IsOn)
                {
                    PowerOn();
                }
            }
        }

        public override void RemoveFromSlot()
        {
            // Thrust stops at once on removal instead of spinning down.
            Power = 0f;
            if (IsInComponentSlot)
            {
                // The handlers are removed before base.RemoveFromSlot, while IsInComponentSlot and
                // componentSlot still refer to the dashboard that was subscribed to. Otherwise the
                // dashboard would keep calling a removed engine.
                componentSlot.Dashboard.IgnitionPropulsion.OnStateChange -= SetPowered;
                componentSlot.Dashboard.Throttle.OnChange -= SetThrottle;
                componentSlot.Dashboard.Steering.OnChange -= SetRudder;
            }
            base.RemoveFromSlot();
        }

        public override void Damage()
        {
            // The check against IsDamaged keeps repeated Damage calls from compounding the
            // penalties.
            if(!IsDamaged)
            {
                throttle *= damagedThrustMultiplier;
                energyConsumptionRate *= damagedEnergyConsumptionMultiplier; 
            }
            base.Damage();
        }

        public override void Repair()
        {
            // Recomputing the throttle after the base repair rebuilds throttle and consumption
            // from the lever without the damage multipliers.
            base.Repair();
            if(IsInComponentSlot)
            {
                SetThrottle(componentSlot.Dashboard.Throttle.NormalizedValue);
            }
        }

        private void SetThrottle(float value)
        {
            // Overwrites energyConsumptionRate from the curve, replacing the base class's
            // serialized rate whenever the throttle moves.
            throttle = gearCurve.Evaluate(value);
            energyConsumptionRate = energyConsumptionCurve.Evaluate(value);
            if(IsDamaged)
            {
                // With the defaults, a throttle of 0.8 becomes 0.6, and a consumption rate of 2
                // becomes 3.
                throttle *= damagedThrustMultiplier;
                energyConsumptionRate *= damagedEnergyConsumptionMultiplier;
            }
        }

        private void SetRudder(float steering)
        {
            if (steering == 0.5f || horizontalPosition == HorizontalPositions.Center)
            {
                steerFactor = 1;
                return;
            }

            // Maps the 0 to 1 slider onto -1 to 1, with 0.5 as center.
            steering = steering * 2 - 1;
            steerFactor = 1;

            if (horizontalPosition == HorizontalPositions.Right)
            {
                if (steering > 0)
                {
                    // Steering toward the engine's side cuts its thrust. For a right engine, 0.75
                    // becomes 0.5, giving a factor of 0.5. At 1 the engine gives no thrust. A left
                    // engine mirrors this for values below 0.5.
                    steerFactor = 1 - steering;
                }
            }
            else if(horizontalPosition == HorizontalPositions.Left)
            {
                if(steering < 0)
                {
                    steerFactor = 1 + steering;
                }
            }
        }

        protected override void Update()
        {
            base.Update();
            // Runs after the base energy drain. This retries power-on each frame while the
            // ignition stays on, for example after running out of energy, and succeeds once energy
            // is available again.
            if(IsInComponentSlot && !IsRunning && componentSlot.Dashboard.IgnitionPropulsion.IsOn)
            {
                PowerOn();
            }

            if(IsRunning)
            {
                if(Power < 1)
                {
                    Power = Mathf.MoveTowards(Power, 1f, spinUpRate * Time.deltaTime);
                }
            }
            else
            {
                if(Power > 0)
                {
                    Power = Mathf.MoveTowards(Power, 0f, spinDownRate * Time.deltaTime);
                }
            }
        }

        private void FixedUpdate()
        {
            if(Power > 0)
            {
                Vector3 position = transform.position; 
                // The force is applied at the engine's horizontal position but at the height of
                // the center of mass, so engines to either side of it turn the ship in yaw rather
                // than tipping it.
                position.y = rigidbodyCenter.y;
                componentSlot.ShipRigidbody.AddForceAtPosition(transform.forward * (force * ThrottledPower), position, ForceMode.Force);
            } 
        }

        private enum HorizontalPositions
        {
            Left,
            Center,
            Right
        }
    }
}
