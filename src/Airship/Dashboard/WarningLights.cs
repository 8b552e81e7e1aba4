/*
 * Switches dashboard indicators on and off. Low energy and battery heat each have their own fixed
 * indicator, while component warnings are looked up by item category in a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Airship.Dashboard
{
    /// <summary>
    /// Warning indicators for low energy, battery heat and damaged components by category.
    /// </summary>
    public class WarningLights : MonoBehaviour
    {
        /// <summary>
        /// Pairs a category with one indicator. The list may hold several pairs for the same
        /// category.
        /// </summary>
        [Serializable]
        public class ComponentWarning
        {
            public ItemCategory Category;
            public VisualIndicator Indicator;
        }

        [SerializeField] private VisualIndicator lowEnergy;
        [SerializeField] private VisualIndicator batteryHeat;
        [SerializeField] private List<ComponentWarning> componentWarnings;

        public void SetLowEnergyState(bool isOn)
        {
            lowEnergy.SetState(isOn);
        }

        public void SetBatteryHeatState(bool isOn)
        {
            batteryHeat.SetState(isOn);
        }

        /// <summary>
        /// Show and Hide pass through the same lookup and differ only in the state they set.
        /// </summary>
        public void ShowComponentWarning(ItemCategory category)
        {
            SetComponentWarning(category, true);
        }

        public void HideComponentWarning(ItemCategory category)
        {
            SetComponentWarning(category, false);
        }

        private void SetComponentWarning(ItemCategory category, bool isOn)
        {
            // Every indicator of the category is switched; a category with none is ignored.
            foreach (ComponentWarning warning in componentWarnings)
            {
                if (warning.Category == category)
                {
                    warning.Indicator.SetState(isOn);
                }
            }
        }
    }
}
