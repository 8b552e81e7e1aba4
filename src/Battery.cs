/*
 * Tracks a battery item's stored energy and heat. While the battery is functional, every charge or
 * drain adds heat equal to the energy actually moved. Heat bleeds off each frame, scaled by the
 * manager's cooling factor when a manager is set, and is also reduced for the time held once the
 * battery leaves the inventory. A warning event fires once when heat rises past the warning
 * fraction, and an end event fires when it falls back. Crossing the threshold switches to
 * Overheated, which nothing in this class reverses, and zeroes energy and capacity.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Battery : Item
{
    [Header("Energy")] [field:SerializeField]
    public float EnergyCapacity { get; private set; } = 100;

    /// <summary>
    /// Fraction of EnergyCapacity the battery starts with; Awake multiplies it by capacity.
    /// </summary>
    [Range(0, 1)] [SerializeField] private float initialChangePercent = 1;
    [Range(0, 1)]
    [Tooltip("If not zero, then battery will spawn with random value between (Initial Charge - Variance) and (Initial Charge)")]
    [SerializeField] private float initalChargeVarience = 0;

    private float energy;

    public float Energy
    {
        get => energy;
        // Every energy change goes through here, so the percentage and the full flag never go
        // stale. AddEnergy clamps with Mathf.Min to exactly EnergyCapacity, which lets the exact
        // float comparison report full.
        private set
        {
            energy = value;
            EnergyPercentage = energy / EnergyCapacity;
            IsFullyCharged = energy == EnergyCapacity;
        }
    }

    public float EnergyPercentage { get; private set; }
    public bool IsFullyCharged { get; private set; }
    public bool CanBeCharged => State == States.Functional && !IsFullyCharged;

    [SerializeField] private AudioClip overheatSound;

    [Header("Heat")]
    [Range(0, 1)] [SerializeField] private float heatWarningPercent = 0.9f;
    /// <summary>
    /// Heat above this value overheats the battery, and HeatPercent is heat divided by it.
    /// </summary>
    [SerializeField] private float overHeatThreshold = 100;
    [SerializeField] private float overHeatThresholdVariance = -20;
    [SerializeField] private float baseCoolDownRate = 1;

    [Header("heat visual placeholder")]
    [SerializeField] private Renderer renderer;
    [SerializeField] private Gradient heatColorGradient;

    private Material material;

    public PowerManager Manager;

    /// <summary>
    /// Time.timeSinceLevelLoad when the battery entered the inventory, used to cool it on exit.
    /// </summary>
    private float pickUpTime;

    public float Heat { get; private set; }
    public float HeatPercent { get; private set; }
    public event System.Action<Battery> OnHeatWarning;
    public event System.Action<Battery> OnHeatWarningEnd;

    public bool HeatWarning { get; private set; }

    protected States State { get; private set; }

    public enum States
    {
        Functional,
        Overheated,
    }

    protected override void Awake()
    {
        base.Awake();

        material = renderer.material;

        // A negative variance lowers the threshold: with the defaults 100 and -20 it lands between
        // 80 and 100.
        if(overHeatThresholdVariance != 0)
        {
            overHeatThreshold += UnityEngine.Random.Range(0f, overHeatThresholdVariance);
        }

        float charge = initialChangePercent;
        if(initalChargeVarience != 0)
        {
            // Example: initial charge 1 and variance 0.2 give a starting charge between 0.8 and
            // 1.0 of capacity.
            charge -= UnityEngine.Random.Range(0, initalChargeVarience);
        }

        Energy = charge * EnergyCapacity;
        EnergyPercentage = charge;

        State = States.Functional;
    }

    public override void OnEnterInventory()
    {
        base.OnEnterInventory();

        pickUpTime = Time.timeSinceLevelLoad;
    }

    public override void OnExitInventory()
    {
        base.OnExitInventory();

        // The item is deactivated while in the inventory, so Update cooling does not run. This
        // catches up at the base rate for the whole time held, without the manager's cooling
        // factor.
        if(State == States.Functional)
        {
            RemoveHeat(baseCoolDownRate * (Time.timeSinceLevelLoad - pickUpTime));
        }
    }

    public void AddEnergy(float amount)
    {
        if(State == States.Functional)
        {
            // Heat follows the energy actually stored, not the energy requested. With capacity
            // 100, energy 90 and 25 added, heat rises by 10 and energy becomes 100.
            float heatAmount = Mathf.Min(EnergyCapacity - energy, amount);

            Energy = Mathf.Min(energy + amount, EnergyCapacity);
            AddHeat(heatAmount);
        }
    }

    public void RemoveEnergy(float amount)
    {
        if(State == States.Functional)
        {
            // Only the energy actually drained counts as heat. Removing 30 from 20 adds 20 heat
            // and leaves 0.
            float heatAmount = Mathf.Min(energy, amount);

            Energy = Mathf.Max(energy - amount, 0);
            AddHeat(heatAmount);
        }
    }

    /// <summary>
    /// Succeeds only when stored energy strictly exceeds the amount, so a request equal to the
    /// remaining energy is refused.
    /// </summary>
    public bool TryRemoveEnergy(float amount)
    {
        if(Energy > amount)
        {
            RemoveEnergy(amount);
            return true;
        }
        else
        {
            return false;
        }
    }

    private void AddHeat(float amount)
    {
        Heat += amount;
        HeatPercent = Heat / overHeatThreshold;

        // The strict comparison means heat exactly at the threshold is still functional.
        if(Heat > overHeatThreshold)
        {
            OnOverheat();
        }
        else
        {
            UpdateHeatColor();

            // The HeatWarning flag makes the event fire once per crossing rather than every time
            // heat is added.
            if(!HeatWarning && HeatPercent > heatWarningPercent)
            {
                HeatWarning = true;
                OnHeatWarning?.Invoke(this);
            }
        }
    }

    private void RemoveHeat(float amount)
    {
        // Heat is clamped at zero, and the warning ends only below the warning fraction, so
        // cooling that stops exactly on it keeps the warning active.
        Heat = Mathf.Max(Heat - amount, 0);
        HeatPercent = Heat / overHeatThreshold;

        UpdateHeatColor();

        if(HeatWarning && HeatPercent < heatWarningPercent)
        {
            HeatWarning = false;
            OnHeatWarningEnd?.Invoke(this);
        }
    }

    private void UpdateHeatColor()
    {
        material.SetColor("_EmissionColor", heatColorGradient.Evaluate(HeatPercent));
        // The emission keyword has to be enabled for the _EmissionColor value to show on the
        // material.
        material.EnableKeyword("_EMISSION");
    }

    private void OnOverheat()
    {
        State = States.Overheated;
        // Energy is set to zero before capacity, so the setter still divides by the old nonzero
        // capacity.
        Energy = 0;
        EnergyCapacity = 0;

        material.SetColor("_EmissionColor", Color.black);
        material.SetColor("_Color", Color.black);

        // Listeners that saw a warning get the matching end event before the battery goes dark.
        if(HeatWarning)
        {
            HeatWarning = false;
            OnHeatWarningEnd?.Invoke(this);
        }

        SoundManager.PlayEffect(overheatSound, transform.position, 1);
    }

    private void Update()
    {
        // Cooling runs only while heat remains and the battery works. Manager.Cooling multiplies
        // the per-second base rate.
        if(Heat > 0 && State == States.Functional)
        {
            float cooldownAmount = baseCoolDownRate * Time.deltaTime;
            if(Manager != null)
            {
                cooldownAmount *= Manager.Cooling;
            }
            RemoveHeat(cooldownAmount);
        }
    }
}
