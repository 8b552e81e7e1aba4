/// <summary>
/// Contract for objects that report whether they are damaged and can be repaired.
/// </summary>
public interface IRepairable
{
    bool IsDamaged { get; }
    void Repair();
}
