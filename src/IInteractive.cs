/// <summary>
/// Anything the player can point at and use.
/// </summary>
public interface IInteractive
{
    bool CanInteract { get; }
    string InteractMessage { get; }
    void Interact(PlayerInteraction playerInteraction);
}
