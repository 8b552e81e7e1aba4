/*
 * Shows one inventory slot: an icon that is hidden when the slot is empty and otherwise set from
 * the item's data, plus a border that marks the selected slot.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InventorySlotUi : MonoBehaviour
{
    [SerializeField]
    private RawImage icon;
    [SerializeField]
    private GameObject selectedBorder;
    private void Start()
    {
        selectedBorder.SetActive(false);
        Empty();
    }

    public void Empty()
    {
        icon.enabled = false;
    }
    
    public void SetItem(Item item)
    {
        icon.enabled = true;
        icon.texture = item.Data.Icon;
    }

    public void SetSelected(bool state)
    {
        selectedBorder.SetActive(state);
    }
}
