/*
 * Mirrors an Inventory onto a fixed array of slot widgets, subscribing in Start to content and
 * selection changes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InventoryUi : MonoBehaviour
{
    [SerializeField]
    private Inventory inventory;
    [SerializeField]
    InventorySlotUi[] slots;

    int lastSelectedIndex;
    private void Start()
    {
        inventory.OnContentsChange += OnChange;
        inventory.OnActiveItemChange += OnSelectionChange;
    }

    void OnChange(List<Item> items)
    {
        if (items.Count > slots.Length)
        {
            Debug.Log("Ui cant display all inventory item images. Either make InventoryUi spawn more, or make sure inventory has max size", this);
        }

        // The index carries over between the loops: with 5 slots and 3 items, slots 0 to 2 get
        // items and slots 3 and 4 are emptied; with 7 items a message is logged and only the first
        // 5 show.
        int i = 0;
        for (; i < Mathf.Min(items.Count, slots.Length); i++)
        {
            slots[i].SetItem(items[i]);
        }

        for (; i < slots.Length; i++)
        {
            slots[i].Empty();
        }
    }

    void OnSelectionChange(int index)
    {
        // The old highlight is cleared on every call, but lastSelectedIndex starts at 0 and moves
        // only when an item is active.
        slots[lastSelectedIndex].SetSelected(false);
        if (inventory.HasActiveItem)
        {
            slots[index].SetSelected(true);
            lastSelectedIndex = index;
        }
    }
}
