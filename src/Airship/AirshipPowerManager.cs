/*
 * Adds a three-mode energy state on top of PowerManager and rechecks it after every add, remove or
 * recalculation. It also drives the dashboard energy display, the low-energy light and a battery
 * heat alarm. Emergency mode, entered at zero energy, blocks TryRemoveEnergy and HasEnergy until
 * the store climbs back to lowPowerThreshold, so a drained ship needs a real recharge before
 * components can draw again.
 */
using System;
using Airship.Dashboard;
using UnityEngine;

namespace Airship {
    public class AirshipPowerManager : PowerManager {
        private enum Modes {
            Normal, Low, Emergency
        }

        [Header("Airship bits")]
        [SerializeField] private float lowPowerThreshold = 100f;
        [SerializeField] private Dashboard.ControlDashboard dashboard;
        [SerializeField] private AudioSource heatAlarm;

        public Action<bool> OnLowEnergyStateChange;

        private Modes mode;
        
        private int heatWarningCount;
        /// <summary>
        /// Example with a threshold of 100: after draining to 0, charging back to 60 still reports
        /// false, and only at 100 does the mode return to Normal.
        /// </summary>
        public override bool HasEnergy => mode != Modes.Emergency && TotalEnergy > 0f;


        protected override void Awake() {
            base.Awake();
            mode = Modes.Normal;

            if (dashboard != null) {
                OnTotalEnergyChanged += dashboard.EnergyDisplay.SetStored;
                OnStorageCapacityChanged += dashboard.EnergyDisplay.SetCapacity;
                OnSupplyUpdate += dashboard.EnergyDisplay.SetSupply;
                OnLoadUpdate += dashboard.EnergyDisplay.SetLoad;
                OnLowEnergyStateChange += dashboard.WarningLights.SetLowEnergyState;                
            }
        }

        public override void AddBattery(Item item) {
            base.AddBattery(item);
            (item as Battery).OnHeatWarning += OnBatteryHeatWarning;
            (item as Battery).OnHeatWarningEnd += OnBatteryHeatWarningEnd;
            // A battery that is already overheating when installed is counted now, since its start
            // event has already passed; the handler doesn't use its argument.
            if ((item as Battery).HeatWarning) {
                OnBatteryHeatWarning(null);
            }
        }

        public override void RemoveBattery(Item item) {
            base.RemoveBattery(item);
            (item as Battery).OnHeatWarning -= OnBatteryHeatWarning;
            (item as Battery).OnHeatWarningEnd -= OnBatteryHeatWarningEnd;

            // Removing an overheating battery takes back its count, so the alarm can still switch
            // off later.
            if ((item as Battery).HeatWarning) {
                OnBatteryHeatWarningEnd(null);
            }
        }

        private void OnBatteryHeatWarning(Battery batt) {
            heatWarningCount++;
            // Counts overheating batteries so several of them share one light and one alarm: only
            // the first turns them on, and only the last to cool turns them off.
            if (heatWarningCount == 1) {
                dashboard.WarningLights.SetBatteryHeatState(true);
                heatAlarm.loop = true;
                heatAlarm.Play();
            }
        }

        private void OnBatteryHeatWarningEnd(Battery batt) {
            heatWarningCount--;
            if (heatWarningCount == 0) {
                dashboard.WarningLights.SetBatteryHeatState(false);
                // Clearing loop lets the current playback finish instead of cutting it off.
                heatAlarm.loop = false;
            }
        }

        protected override void RecalculateTotalEnergy() {
            base.RecalculateTotalEnergy();
            UpdateMode();
        }

        public override void AddEnergy(float amount) {
            base.AddEnergy(amount);
            UpdateMode();
        }

        public override bool TryRemoveEnergy(float amount) {
            // Refuses while switched off or in Emergency, even if a little energy remains.
            if (TotalEnergy > 0f && isOn && mode != Modes.Emergency) {
                RemoveEnergy(amount);
                return true;
            }

            return false;
        }

        public override void RemoveEnergy(float amount) {
            base.RemoveEnergy(amount);
            UpdateMode();
        }

        /// <summary>
        /// Low and Normal use the same threshold in both directions, but leaving Emergency needs
        /// the full threshold rather than anything above zero. The low-energy event fires on
        /// entering Low or Emergency from Normal and on returning to Normal; going from Low to
        /// Emergency fires nothing because the light is already on.
        /// </summary>
        private void UpdateMode() {
            switch (mode) {
                case Modes.Normal:
                    if (Mathf.Approximately(TotalEnergy, 0f)) {
                        mode = Modes.Emergency;
                        OnLowEnergyStateChange?.Invoke(true);
                    }
                    else if (TotalEnergy < lowPowerThreshold) {
                        mode = Modes.Low;
                        OnLowEnergyStateChange?.Invoke(true);
                    }
                    break;
                case Modes.Low:
                    if (Mathf.Approximately(TotalEnergy, 0f)) {
                        mode = Modes.Emergency;
                    }
                    else if (TotalEnergy >= lowPowerThreshold) {
                        mode = Modes.Normal;
                        OnLowEnergyStateChange?.Invoke(false);
                    }
                    break;
                case Modes.Emergency:
                    if (TotalEnergy >= lowPowerThreshold) {
                        mode = Modes.Normal;
                        OnLowEnergyStateChange?.Invoke(false);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
