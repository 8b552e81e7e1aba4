using UnityEngine;

/// <summary>
/// The seat at the dashboard; sitting and standing are announced through the sitting events.
/// </summary>
public class DriverSeat : MonoBehaviour, IInteractive
{
    [SerializeField] private ScriptEventSitting sittingEvents;
    [SerializeField] private KeyCode standUpKey = KeyCode.Q;

    [field: SerializeField] public Transform HeadTransform { get; private set; }
    [field: SerializeField] public string InteractMessage { get; private set; } = "Sit";

    private bool seated;

    public bool CanInteract => !seated;

    public void Interact(PlayerInteraction playerInteraction)
    {
        seated = true;
        sittingEvents.Sit(this);
    }

    private void Update()
    {
        if(seated && Input.GetKeyDown(standUpKey))
        {
            seated = false;
            sittingEvents.Stand(this);
        }
    }
}
