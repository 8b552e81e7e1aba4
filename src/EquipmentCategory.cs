/// <summary>
/// An enumeration type with no named members, so only its default value zero exists.
/// </summary>
public enum EquipmentCategory
{
}
