/// <summary>
/// Surface kinds reported by damageable objects; Metal is the only one declared.
/// </summary>
public enum SurfaceMaterials
{
    Metal
}
