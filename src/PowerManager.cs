/*
 * Pools the energy of batteries inserted into child ItemSlots. Start subscribes to every child
 * slot and spawns up to initialBatteryCount batteries into the first slots, one per frame.
 * AddEnergy splits incoming energy among chargeable batteries, and RemoveEnergy splits a draw
 * evenly over all batteries; both refresh TotalEnergy and add their per-second rate to supply or
 * load. LateUpdate reports supply and load once per frame, and transfers are ignored while isOn is
 * false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerManager : MonoBehaviour
{
  private enum Modes { Normal, Low, Emergency }

  [SerializeField]
  private Dirtyable filterDirt;

  [SerializeField]
  private float peakCoolMultiplier = 1;

  /// <summary>
  /// Cooling falls linearly with filter dirt, so a multiplier of 1 at half dirt gives 0.5.
  /// </summary>
  public float Cooling => peakCoolMultiplier * (1 - filterDirt.DirtinessNormalized);

  [Header("Spawning Batteries")]
  [SerializeField] private int initialBatteryCount = 1;
  [SerializeField] private GameObject batteryPrefab;


  protected List<Battery> batteries;
  protected float totalEnergy;
  /// <summary>
  /// The setter raises OnTotalEnergyChanged on every assignment, even when the value is unchanged.
  /// </summary>
  public float TotalEnergy {
    get { return totalEnergy; }
    private set {
      totalEnergy = value;
      OnTotalEnergyChanged?.Invoke(value);
    }
  }

  protected float storageCapacity;
  public float StorageCapacity {
    get { return storageCapacity; }
    private set {
      storageCapacity = value;
      OnStorageCapacityChanged?.Invoke(value);
    }
  }

  public System.Action<float> OnTotalEnergyChanged;
  public System.Action<float> OnStorageCapacityChanged;

  public virtual bool HasEnergy => TotalEnergy > 0;
  
  public System.Action<float> OnSupplyUpdate;
  public System.Action<float> OnLoadUpdate;

  protected float supply;
  protected float load;

  protected bool isOn;

  protected virtual void Awake() {
    isOn = true;
    batteries = new List<Battery>();
  }

  public void ToggleOn() {
    isOn = !isOn;
  }

  public void TurnOn() {
    isOn = true;
  }

  public void TurnOff() {
    isOn = false;
  }

  private System.Collections.IEnumerator Start()
  {
    // Automatically detect ItemSlots and subscribe to their events
    ItemSlot[] slots = GetComponentsInChildren<ItemSlot>();

    for (int i = 0; i < slots.Length; i++) {
      slots[i].OnItemInserted += AddBattery;
      slots[i].OnItemRemoved += RemoveBattery;
    }

    // Spawn starting batteries
    if (initialBatteryCount > 0) {

      // Spawns no more batteries than there are slots, so 3 requested with 2 slots spawns 2.
      for (int i = 0; i < Mathf.Min(initialBatteryCount, slots.Length); i++) {
        Battery newBattery = Instantiate(batteryPrefab).GetComponent<Battery>();
        // Waiting one frame lets the new battery run its Start before it is put into a slot.
        yield return null;

        slots[i].TryPutItemInSlot(newBattery);
      }
    }
  }

  public virtual void AddBattery(Item item) {
    Battery battery = item as Battery;
    // Setting Manager links the battery back to this manager, and RemoveBattery clears the link.
    battery.Manager = this;
    batteries.Add(battery);
    RecalculateTotalEnergy();
  }

  public virtual void RemoveBattery(Item item) {
    Battery battery = item as Battery;
    battery.Manager = null;
    batteries.Remove(battery);
    RecalculateTotalEnergy();
  }

  protected virtual void RecalculateTotalEnergy() {
    float energySum = 0;
    float capacitySum = 0;
    foreach (Battery battery in batteries) {
      energySum += battery.Energy;
      capacitySum += battery.EnergyCapacity;
    }

    TotalEnergy = energySum;
    StorageCapacity = capacitySum;
  }

  public virtual void AddEnergy(float amount) {
    if (!isOn) {
      return;
    }

    // Dividing by frame time turns a per-frame amount into a rate, so 0.1 in a 0.02 s frame adds 5
    // per second to supply.
    supply += amount / Time.deltaTime;

    int canChargeCounter = 0;

    foreach (Battery battery in batteries) {
      if (battery.CanBeCharged) {
        canChargeCounter++;
      }
    }

    // With 2 chargeable batteries, an amount of 1.0 gives 0.5 to each. Batteries that cannot be
    // charged get nothing, but every battery's Energy is summed into the new total.
    float amountPerBattery = amount / canChargeCounter;
    float energy = 0;

    foreach (Battery battery in batteries) {
      if (battery.CanBeCharged) {
        battery.AddEnergy(amountPerBattery);
      }
      energy += battery.Energy;
    }
    TotalEnergy = energy;
  }

  public virtual bool TryRemoveEnergy(float amount)
  {
    // Succeeds whenever any energy is left, even if less than the requested amount.
    if (TotalEnergy > 0 && isOn) {
      RemoveEnergy(amount);
      return true;
    }

    return false;
  }

  public virtual void RemoveEnergy(float amount) {
    if (!isOn) {
      return;
    }

    load += amount / Time.deltaTime;

    // The draw is split evenly over all batteries regardless of their charge, so 1.0 over 4
    // batteries takes 0.25 from each.
    float amountPerBattery = amount/batteries.Count;
    float energy = 0;

    foreach (Battery battery in batteries) {
      battery.RemoveEnergy(amountPerBattery);
      energy += battery.Energy;
    }
    TotalEnergy = energy;
  }


  private void LateUpdate()
  {
    // Supply and load accumulate over the frame, are reported after all Updates, and are then
    // reset.
    OnSupplyUpdate?.Invoke(supply);
    OnLoadUpdate?.Invoke(load);
    supply = load = 0;
  }
}
