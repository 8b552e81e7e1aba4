/*
 * A pickup that reports its scrap count through an int event and then destroys itself when
 * interacted with.
 */
using UnityEngine;

public class Scrap : MonoBehaviour, IInteractive
{
    [field: SerializeField] public bool CanInteract { get; private set; } = true;
    [field: SerializeField] public string InteractMessage { get; private set; } = "Pick Up Scrap";

    [SerializeField] private int scrapCount = 1;
    [SerializeField] private ScriptEventInt onGainScrap;

    public void Interact(PlayerInteraction playerInteraction)
    {
        // The event fires before Destroy, and the object remains until the end of the frame.
        onGainScrap.Fire(scrapCount);
        Destroy(gameObject);
    }
}
