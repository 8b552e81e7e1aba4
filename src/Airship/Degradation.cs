/*
 * Wears down a powered component while it runs. Each frame, health falls by the component's
 * current energy draw, so periods of zero draw cause no wear. When health drops below
 * damagedPercentageThreshold of its maximum, the component is damaged. Below zero it is marked
 * Destroyed and stops following power events.
 */
using System;
using UnityEngine;

namespace Airship {
    public class Degradation : MonoBehaviour {
        [SerializeField] private float minutesTillDamaged = 10;
        [SerializeField] private Vector2 initialHealthVarience = new Vector2(.75f, 1f);
        [SerializeField] private float damagedPercentageThreshold = .35f;
        [SerializeField] private PoweredAirshipComponent component;

        public enum ConditionStates {
            Good, Damaged, Destroyed
        }

        public ConditionStates Condition { get; private set; }
        
        private float damagedThreshold;
        private float maxHealth;

        private float health;

        private void Awake() {
            // let's say you wanna run till 10 minutes, so the peak consumption rate * 10 minutes * 60 seconds
            // is the right amount of maximum possible health
            maxHealth = component.PeakEnergyConsumptionRate * minutesTillDamaged * 60f;
            
            // we can pick a percentage between for like .75 and 1
            health = maxHealth * UnityEngine.Random.Range(initialHealthVarience.x, initialHealthVarience.y);

            // Example: a peak rate of 2 for 10 minutes gives maxHealth 1200, a starting health
            // between 900 and 1200 and a threshold of 420; at full draw from 1200, damage comes
            // after 390 seconds.
            damagedThreshold = maxHealth * damagedPercentageThreshold;

            component.OnPowerOn += OnPowerOn;
            component.OnPowerOff += OnPowerOff;
            
            // Update runs only while enabled, and OnPowerOn and OnPowerOff switch that.
            enabled = false;
        }

        private void OnPowerOn() {
            if (Condition != ConditionStates.Destroyed) {
                enabled = true;
            }
        }

        private void OnPowerOff() {
            enabled = false;
        }

        private void Update() {
            health -= Time.deltaTime * component.energyConsumptionRate;

            switch (Condition) {
                case ConditionStates.Good:
                    // Each state checks only its next step, so a single frame moves at most one
                    // state onward.
                    if (health < damagedThreshold) {
                        EnterDamaged();
                    }
                    break;
                case ConditionStates.Damaged:
                    if (health < 0) {
                        EnterDestroyed();
                    }
                    break;
            }
        }

        private void EnterDamaged() {
            Condition = ConditionStates.Damaged;
            component.Damage();
        }

        private void EnterDestroyed() {
            Condition = ConditionStates.Destroyed;
            component.OnPowerOn -= OnPowerOn;
            component.OnPowerOff -= OnPowerOff;

            Debug.Log("Airship component should be destroyed now");
        }
    }
}
