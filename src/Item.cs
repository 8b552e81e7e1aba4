/*
 * A base class for pickable objects. Interacting moves the item into the player's inventory if
 * there is room, detaching it from any slot first and then raising OnPickUp. Entering and leaving
 * the inventory hides and shows the object. A slot takes the item by destroying its rigidbody and
 * parenting it; removal rebuilds a rigidbody from values captured in Awake and restores the parent
 * from Awake.
 */
using UnityEngine;

[System.Serializable]
public class ItemData
{
    [field: SerializeField] public ItemCategory Category { get; private set; }
    public string Name = "Unknown";
    public Texture2D Icon;
}

public class Item : MonoBehaviour, IInteractive
{
    [SerializeField] protected Rigidbody rigidbody;
    [field:SerializeField] public ItemData Data { get; private set; }

    [field:Header("MAKE SURE ITEM IS ON IGNORE PLAYER LAYER")]
    [field:SerializeField] public bool CanInteract { get; private set; } = true;
    [field:SerializeField] public string InteractMessage { get; private set; } = "Pick Up";

    private RigidbodyData rigidbodyData;

    public event System.Action OnPickUp;

    protected ItemSlot itemSlot;
    protected bool IsInSlot => itemSlot != null;

    private Transform originalParent;

    protected virtual void Awake()
    {
        originalParent = transform.parent;
        if(rigidbody != null)
        {
            // The rigidbody settings are captured before any slot destroys the component, so
            // RemoveFromSlot can rebuild it.
            rigidbodyData = new RigidbodyData(rigidbody);
        }
    }

    public virtual void Interact(PlayerInteraction playerInteraction)
    {
        Inventory playerInventory = playerInteraction.GetComponent<Inventory>();
        if(!playerInventory.IsFull)
        {
            if(IsInSlot)
            {
                RemoveFromSlot();
            }
            playerInventory.AddItem(this);
            // OnPickUp fires after the inventory accepts the item, and ItemSlot listens for it to
            // clear itself.
            OnPickUp?.Invoke();
        }
    }

    public virtual void OnEnterInventory()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnExitInventory()
    {
        gameObject.SetActive(true);
    }

    public virtual void PutInSlot(ItemSlot slot)
    {
        itemSlot = slot;
        
        // Removing the body keeps physics from pulling the item out of the slot. The field is
        // nulled because Destroy takes effect only later in the frame.
        Destroy(rigidbody);
        rigidbody = null;

        transform.parent = slot.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    public virtual void RemoveFromSlot() 
    { 
        itemSlot = null;

        rigidbody = gameObject.AddComponent<Rigidbody>();
        rigidbodyData.ApplyValues(rigidbody);

        // The item returns to its parent from Awake rather than to the scene root.
        transform.parent = originalParent;
    }
}
