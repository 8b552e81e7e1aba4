/*
 * Holds at most one battery. An interaction with an empty slot takes the player's active item if
 * it is a battery; an interaction with a filled slot hands the battery back to the inventory. An
 * event is raised for each insertion and removal.
 */
using UnityEngine;

public class BatterySlot : MonoBehaviour, IInteractive
{
    [Header("DO NOT USE, ITS OBSOLETE AND KEY LOGIC WAS COMMENTED OUT")]
    [Header("Interaction")]
    [SerializeField] private string emptyInteractMessage = "Install Battery";
    [SerializeField] private string fullInteractMessage = "Remove Battery";
    [field: SerializeField] public bool CanInteract { get; private set; } = true;

    [Header("Battery")]
    [SerializeField] private Collider collider;
    [SerializeField] private GameObject batteryPrefab;
    [SerializeField] private bool spawnWithBattery = false;

    private Battery battery;
    public string InteractMessage
    {
        get
        {
            if(!IsEmpty)
            {
                return fullInteractMessage;
            }
            else
            {
                return emptyInteractMessage;
            }
        }
    }

    public bool IsEmpty => battery == null;

    public event System.Action<Battery> OnBatteryInserted;
    public event System.Action<Battery> OnBatteryRemoved;

    private void Start()
    {
        if(spawnWithBattery)
        {
            // A battery spawned at start goes through TryPutBatteryInSlot, which stores it and
            // raises the insert event but neither parents nor positions it.
            TryPutBatteryInSlot(Instantiate(batteryPrefab).GetComponent<Battery>());
        }
    }

    public void Interact(PlayerInteraction playerInteraction)
    {
        Inventory playerInventory = playerInteraction.GetComponent<Inventory>();
        if(IsEmpty)
        {
            // The battery field is assigned directly from the cast. If the active item is not a
            // battery, the field stays null and the slot stays empty.
            battery = playerInventory.ActiveItem as Battery;
            if(battery != null)
            {
                playerInventory.DropActiveItem();
                OnBatteryInserted?.Invoke(battery);
            }
        }
        else
        {
            // The removal event fires before the battery leaves the slot and before the field is
            // cleared, so listeners still receive the battery.
            OnBatteryRemoved?.Invoke(battery);
            battery.RemoveFromSlot();
            playerInventory.AddItem(battery);
            battery = null;
        }
    }

    /// <summary>
    /// Returns false without any change when a battery is already installed. It does not take the
    /// battery from any inventory.
    /// </summary>
    public bool TryPutBatteryInSlot(Battery batteryToInstall)
    {
        if(IsEmpty)
        {
            battery = batteryToInstall;
            OnBatteryInserted?.Invoke(battery);
            return true;
        }
        else
        {
            return false;
        }
    }
}
