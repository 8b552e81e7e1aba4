/// <summary>
/// Carries the size of one hit as a single float Amount.
/// </summary>
public struct DamageData
{
    public float Amount;
}
