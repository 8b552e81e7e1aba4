/*
 * Watches the airship slots below this object and keeps a per-category count of damaged installed
 * components. It shows a category's dashboard warning while that count is above zero. It also
 * forwards this object's collisions through OnCollision, which Balloon uses to spawn leaks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Airship {
    /**
     * Keeps track of component instantiation and tells dashboard somehow of how many damaged items
     */
    public class DamageControl: MonoBehaviour {
        public event Action<Collision> OnCollision;
        
        [SerializeField] private Dashboard.ControlDashboard dashboard;
        [SerializeField] private ItemCategory[] componentCategories;

        private Dictionary<ItemCategory, int> damagedComponentCounts;
        private List<AirshipComponent> airshipComponents;
        
        private void Awake() {
            airshipComponents = new List<AirshipComponent>();
            
            // Only slots that exist as children at Awake are watched.
            foreach (var itemSlot in GetComponentsInChildren<AirshipComponentSlot>()) {
                itemSlot.OnItemInserted += OnComponentInstalled;
                itemSlot.OnItemRemoved += OnComponentRemoved;
            }    
            
            damagedComponentCounts = new Dictionary<ItemCategory, int>(); 
            // Every category a damageable component can have must be listed exactly once: Add
            // throws on a duplicate, and an unlisted category makes the counter lookup throw.
            foreach (var category in componentCategories) {
                damagedComponentCounts.Add(category, 0);
            }
        }

        private void OnComponentInstalled(Item item) {
            var component = item as AirshipComponent;

            if (component.CanBeDamaged) {
                airshipComponents.Add(component);
                component.OnDamaged += OnComponentDamaged;
                component.OnRepaired += OnComponentRepaired;
                
                // A part installed already damaged is counted right away, since its OnDamaged
                // event has already fired.
                if (component.IsDamaged) {
                    OnComponentDamaged(component);
                }
            }
        }

        private void OnComponentRemoved(Item item) {
            var component = item as AirshipComponent;
            if (airshipComponents.Contains(component)) {
                component.OnDamaged -= OnComponentDamaged;
                component.OnRepaired -= OnComponentRepaired;
                
                // Removing a damaged part reuses the repair handler only to drop its count; the
                // part itself stays damaged.
                if (component.IsDamaged) {
                    OnComponentRepaired(component);
                } 
                
                airshipComponents.Remove(component);           
            }
        }

        private void OnComponentDamaged(AirshipComponent component) {
            damagedComponentCounts[component.Data.Category] += 1;
            // Example: two damaged lift units raise the count to 2 but show the warning once, and
            // it hides only after both are repaired or removed.
            if (damagedComponentCounts[component.Data.Category] == 1) {
                dashboard.WarningLights.ShowComponentWarning(component.Data.Category);
            }
        }
                
        private void OnComponentRepaired(AirshipComponent component) {
            damagedComponentCounts[component.Data.Category] -= 1;
            if (damagedComponentCounts[component.Data.Category] == 0) {
                dashboard.WarningLights.HideComponentWarning(component.Data.Category);
            }
        }

        private void OnCollisionEnter(Collision other) {
            OnCollision?.Invoke(other);
        }
    }
}
