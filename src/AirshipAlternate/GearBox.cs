using System;
using UnityEngine;

namespace AirshipAlternate {
    /// <summary>
    /// A row of gear outputs; two keys shift one gear up or down, stopping at the first and last.
    /// </summary>
    [Serializable]
    public class GearBox {
        [SerializeField] private float[] outputs;
        [SerializeField] private int startingGear;
        [SerializeField] private KeyCode shiftUpKey;
        [SerializeField] private KeyCode shiftDownKey;

        private int currentGear;

        public float CurrentOutput => outputs[currentGear];

        public void Init() {
            currentGear = Mathf.Clamp(startingGear, 0, outputs.Length - 1);
        }

        public void Update() {
            if (Input.GetKeyDown(shiftUpKey)) {
                currentGear = Mathf.Min(currentGear + 1, outputs.Length - 1);
            }
            if (Input.GetKeyDown(shiftDownKey)) {
                currentGear = Mathf.Max(currentGear - 1, 0);
            }
        }

        public void MultiplyOutputs(float multiplier) {
            for (int i = 0; i < outputs.Length; i++) {
                outputs[i] *= multiplier;
            }
        }
    }
}
