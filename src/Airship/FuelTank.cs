/*
 * Holds a fuel amount between 0 and MaxCapacity, starting at initialFillPercentage of it. Every
 * assignment to CurrentFill recomputes the percentage, raises OnChangePercent and sets the fill
 * bar, even when the value is unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Airship {
    public class FuelTank : AirshipComponent {
        public event Action<float> OnChangePercent;
        
        [field:Header("DO NOT USE, it's obsolete and I've commented out critical code")]
        [field: SerializeField] public float MaxCapacity { get; private set; } = 100f;

        [Range(0f, 1f)]
        [SerializeField] private float initialFillPercentage = 1f;

        [SerializeField] private Image fillBar;

        private float currentFill;
        public float CurrentFill {
            get => currentFill;
            private set {
                currentFill = value;
                CurrentFillPercentage = currentFill / MaxCapacity;
                OnChangePercent?.Invoke(CurrentFillPercentage);
                fillBar.fillAmount = CurrentFillPercentage;
            }
        }
        public float CurrentFillPercentage { get; private set; }
        
        protected override void Awake() {
            base.Awake();
            // Example: a capacity of 100 and a fill of 0.5 start at 50, reported as 0.5.
            CurrentFill = MaxCapacity * initialFillPercentage;
        }

        public void Add(float amount) {
            // Add and Remove clamp, so overfilling stops at capacity and draining stops at zero.
            CurrentFill = Mathf.Min(CurrentFill + amount, MaxCapacity);
        }
        
        public void Remove(float amount) {
            CurrentFill = Mathf.Max(CurrentFill - amount, 0);
        }
    }
}
