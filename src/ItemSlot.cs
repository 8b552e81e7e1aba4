/*
 * Accepts one item of a matching category, either from the player's active item, through
 * TryPutItemInSlot, or from a prefab spawned at Start. While the slot is filled, its own collider
 * is disabled. The slot listens for the item's OnPickUp to clear itself and raise OnItemRemoved.
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour, IInteractive
{
    [Header("Slot")]
    [SerializeField] private ItemCategory category;
    [SerializeField] private Collider collider;

    [field: Header("Interaction")]
    [field: SerializeField] public string InteractMessage { get; private set; } = "Insert Item";
    [field: SerializeField] public bool CanInteract { get; private set; } = true;

    [Header("Spawn With")]
    [SerializeField] private GameObject itemPrefab;

    private Item item;
    public bool IsEmpty => item == null;

    public event System.Action<Item> OnItemInserted;
    public event System.Action<Item> OnItemRemoved;

    private void Start()
    {
        if(itemPrefab != null)
        {
            // A spawned item bypasses the category check.
            PutItemInSlot(Instantiate(itemPrefab).GetComponent<Item>());
        }
    }

    public void Interact(PlayerInteraction playerInteraction)
    {
        if(!IsEmpty)
        {
            Debug.LogWarning("Interact called on slots that has item, this should not happen. (Item handles it's own removal)");
            return;
        }

        Inventory playerInventory = playerInteraction.GetComponent<Inventory>();
        // The null check comes first because the category is read from the active item.
        if(playerInventory.ActiveItem != null && playerInventory.ActiveItem.Data.Category == category)
        {
            Item item = playerInventory.ActiveItem;
            // The item leaves the inventory before it is placed, so it is never held by both.
            playerInventory.DropActiveItem();
            PutItemInSlot(item);
        }
    }

    private void OnItemPickedUp()
    {
        // Unsubscribing keeps later pickups of this item elsewhere from clearing this slot.
        item.OnPickUp -= OnItemPickedUp;
        OnItemRemoved?.Invoke(item);
        item = null;
        // The collider is re-enabled so the empty slot can be interacted with again.
        collider.enabled = true;
    }

    public bool TryPutItemInSlot(Item itemToInstall)
    {
        if(IsEmpty && itemToInstall.Data.Category == category)
        {
            PutItemInSlot(itemToInstall);
            return true;
        }

        return false;
    }

    private void PutItemInSlot(Item itemToInstall)
    {
        item = itemToInstall;
        item.PutInSlot(this);
        OnItemInserted?.Invoke(item);
        // The subscription is made after the insert event, and it is removed again in
        // OnItemPickedUp.
        item.OnPickUp += OnItemPickedUp;
        collider.enabled = false;
    }
}
