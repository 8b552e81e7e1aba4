/*
 * An item that also carries an equipment category set in the inspector.
 */
using UnityEngine;

public class EquipableItem : Item
{
    [field: Header("Equipment Vars")]
    [field: SerializeField] public EquipmentCategory EquipmentCategory { get; private set; }
}
