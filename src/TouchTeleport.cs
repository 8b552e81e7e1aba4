/*
 * Interacting teleports the player to the destination's position and facing; the PlayerMovement is
 * taken from the same object as the PlayerInteraction.
 */
using UnityEngine;

public class TouchTeleport : MonoBehaviour, IInteractive
{
    [SerializeField]
    private Transform destination;
    [field: SerializeField]
    public bool CanInteract { get; private set; } = true;
    [field: SerializeField]
    public string InteractMessage { get; private set; } = "Teleport";
    
    public void Interact(PlayerInteraction pi)
    {
        pi.GetComponent<PlayerMovement>().Teleport(destination.position,destination.eulerAngles.y);
    }

    void OnDrawGizmosSelected()
    {
        // The gizmo line and sphere are drawn only once a destination is assigned.
        if (destination != null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, destination.position);
            Gizmos.DrawWireSphere(destination.position, 0.5f);
        }
    }
}
