/*
 * Gives each installable airship part a damaged flag with OnDamaged and OnRepaired events, plus a
 * typed link to the airship slot it sits in. Damage and Repair fire their event only when the flag
 * actually changes, and Start applies StartDamaged after Awake has cleared the flag.
 */
using System;
using UnityEngine;

namespace Airship {
    public class AirshipComponent : Item, IRepairable {
        public event Action<AirshipComponent> OnDamaged;
        public event Action<AirshipComponent> OnRepaired; 

        protected AirshipComponentSlot componentSlot;

        protected bool IsInComponentSlot => componentSlot != null;
        [field: SerializeField] public bool CanBeDamaged { get; protected set; }
        [field: SerializeField] public bool StartDamaged { get; protected set; }

        public bool IsDamaged { get; protected set; }

        protected override void Awake() {
            base.Awake();
            IsDamaged = false;
        }

        protected virtual void Start() {
            if (StartDamaged) {
                Damage();
            }
        }

        public virtual void Damage() {
            // A second Damage call leaves the flag set and fires no event, so listeners that count
            // damage don't count a part twice.
            if (!IsDamaged) {
                IsDamaged = true;
                OnDamaged?.Invoke(this);
            }
            else {
                Debug.LogWarning("Tried to damage and already damaged component");
            }
        }

        public virtual void Repair() {
            if (IsDamaged) {
                IsDamaged = false;
                OnRepaired?.Invoke(this);
            }
        }

        public override void PutInSlot(ItemSlot slot) {
            base.PutInSlot(slot);

            // this casting is necessary because you can never rely on ItemSlot parents to house anything 
            componentSlot = slot as AirshipComponentSlot;
        }

        public override void RemoveFromSlot() {
            base.RemoveFromSlot();

            componentSlot = null;
        }
    }
}
