/*
 * Plays its audio clip each time the dashboard horn button is pressed while the horn is installed.
 */
using UnityEngine;

namespace Airship {
    public class Horn : AirshipComponent {
        [Header("Horn")]
        [SerializeField] private AudioSource audio;
        [SerializeField] private float radius;
        
        public override void PutInSlot(ItemSlot slot) {
            base.PutInSlot(slot);

            componentSlot.Dashboard.HornButton.OnPress += OnPress;
        }
        
        public override void RemoveFromSlot() {
            // Unhooks before base clears componentSlot, which is needed to reach the button.
            componentSlot.Dashboard.HornButton.OnPress -= OnPress;
            base.RemoveFromSlot();
        }

        private void OnPress() {
            audio.Play();
        }
    }
}
