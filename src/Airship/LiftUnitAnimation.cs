/*
 * Plays the listed particle systems when the linked lift unit powers on and stops them when it
 * powers off, through subscriptions made in Start.
 */
using UnityEngine;

namespace Airship {
    public class LiftUnitAnimation : MonoBehaviour {
        [SerializeField] private LiftUnit liftUnit;
        [SerializeField] private ParticleSystem[] particleSystems;

        void Start() {
            liftUnit.OnPowerOn += OnPowerOn;
            liftUnit.OnPowerOff += OnPowerOff;
        }

        private void OnPowerOn() {
            foreach (var system in particleSystems) {
                system.Play();
            }
        }
        
        private void OnPowerOff() {
            foreach (var system in particleSystems) {
                system.Stop();
            }
        }

        void Update() {
        }
    }
}
