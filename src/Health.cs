/*
 * Holds a health value that damage lowers; when it reaches zero, the inspector-configured death
 * event is raised. With breaksOnCollision set, a hard enough impact also raises death.
 */
using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour, IDamagable
{
    [SerializeField] private float maximumHealth = 100;
    private float currentHealth;

    [SerializeField] private bool breaksOnCollision;
    [SerializeField] private float minimumCollisionImpulseToKill = 10;

    [SerializeField] private UnityEvent OnDeath;
    public SurfaceMaterials SurfaceMaterial => SurfaceMaterials.Metal;

    private void Awake()
    {
        currentHealth = maximumHealth;
    }

    public void Damage(DamageData damage)
    {
        // A disabled component ignores damage.
        if(!enabled)
        {
            return;
        }

        currentHealth -= damage.Amount;
        // Health is clamped at zero, but every later hit still reaches this branch and calls Die
        // again.
        if(currentHealth <= 0)
        {
            currentHealth = 0;
            Die();
        }
    }

    public void Die()
    {
        OnDeath?.Invoke();
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Squared magnitudes avoid a square root. The default threshold 10 compares against 100.
        if(breaksOnCollision && collision.impulse.sqrMagnitude > (minimumCollisionImpulseToKill * minimumCollisionImpulseToKill))
        {
            Die();
        }
    }
}
