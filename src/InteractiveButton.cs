/*
 * Forwards every interaction to an inspector-configured event. Lock only clears CanInteract;
 * Interact does not check the flag itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractiveButton : MonoBehaviour, IInteractive
{
    [field: SerializeField] public bool CanInteract { get; private set; } = true;
    [field: SerializeField] public string InteractMessage { get; private set; } = "Press";

    [SerializeField] private UnityEvent OnPress;

    public void Interact(PlayerInteraction pi)
    {
        OnPress?.Invoke();
    }

    public void Lock()
    {
        CanInteract = false;
    }
}
