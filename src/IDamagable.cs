/// <summary>
/// Contract for things that accept DamageData and report their SurfaceMaterials kind.
/// </summary>
public interface IDamagable
{
    void Damage(DamageData damage);
    SurfaceMaterials SurfaceMaterial { get; }
}
