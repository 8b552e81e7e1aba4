/*
 * Lights a lamp while the component is powered through the dashboard light switch.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Airship {
    public class Headlight : PoweredAirshipComponent {
        [Header("Light")]
        [SerializeField] private Light light;

        protected override void Awake() {
            base.Awake();
            light.enabled = false;
        }

        public override void PutInSlot(ItemSlot slot) {
            base.PutInSlot(slot);

            componentSlot.Dashboard.LightSwitch.OnStateChange += SetPowered;

            if (componentSlot.Dashboard.LightSwitch.IsOn) {
                PowerOn();
            }
        }

        public override void RemoveFromSlot() {
            // Unsubscribes before base clears componentSlot.
            componentSlot.Dashboard.LightSwitch.OnStateChange -= SetPowered;
            base.RemoveFromSlot();
        }

        public override void PowerOn() {
            base.PowerOn();

            // PowerOn can leave the component not running, for example without energy, so the lamp
            // is lit only once it really runs.
            if (IsRunning) {
                light.enabled = true;
            }
        }

        public override void PowerOff() {
            base.PowerOff();
            light.enabled = false;
        }
    }
}
