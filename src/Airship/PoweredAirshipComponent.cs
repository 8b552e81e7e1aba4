/*
 * An airship component that draws energy from its slot's PowerManager while running. PowerOn,
 * PowerOff, Toggle and SetPowered all pass through two guarded methods, so the events fire only on
 * real state changes. Each frame a running component takes rate × deltaTime from the power manager
 * and shuts down when that fails.
 */
using System;
using UnityEngine;

namespace Airship
{
    public class PoweredAirshipComponent : AirshipComponent
    {
        [field: SerializeField] public float energyConsumptionRate { get; protected set; } = 1f;
        /// <summary>
        /// Subclasses can report a peak rate different from the current one.
        /// </summary>
        public virtual float PeakEnergyConsumptionRate => energyConsumptionRate;

        public bool IsRunning { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            IsRunning = false;
        }

        public event Action OnPowerOn;
        public event Action OnPowerOff;

        public void SetPowered(bool state)
        {
            if (state)
            {
                PowerOn();
            }
            else
            {
                PowerOff();
            }
        }

        public void Toggle()
        {
            if (IsRunning)
            {
                PowerOff();
            }
            else
            {
                PowerOn();
            }
        }

        public override void RemoveFromSlot()
        {
            base.RemoveFromSlot();
            PowerOff();
        }

        public virtual void PowerOn()
        {
            // Starting requires some stored energy. OnPowerOn fires before IsRunning is set, so
            // handlers still see the component as stopped.
            if(!IsRunning && componentSlot.PowerManager.HasEnergy)
            {
                OnPowerOn?.Invoke();
                IsRunning = true;    
            }
        }

        public virtual void PowerOff()
        {
            if(IsRunning)
            {
                // IsRunning is cleared before OnPowerOff fires, so handlers already see the
                // component as stopped.
                IsRunning = false;
                OnPowerOff?.Invoke();
            }
        }

        protected virtual void Update()
        {
            if(IsRunning)
            {
                // With a rate of 1 and a 0.02 s frame, 0.02 energy is requested. A refusal stops
                // the component, and nothing restarts it here.
                if(!componentSlot.PowerManager.TryRemoveEnergy(energyConsumptionRate * Time.deltaTime))
                {
                    PowerOff();
                }
            }
        }
    }

}
