/*
 * When used, plays a sound, fires the extract-data event with its target data, stops further
 * interaction and switches its first material to the off screen.
 */
using UnityEngine;


public class Terminal : MonoBehaviour, IInteractive
{
    [SerializeField]
    private InvestigationTargetData targetData;
    [SerializeField]
    private ScriptEventExtractData extractDataEvent;
    [SerializeField]
    private AudioClip extractSound;
    [SerializeField]
    private Renderer renderer;
    [SerializeField]
    private Material offScreen;
    
    [field: Header("Interaction")]
    [field: SerializeField]
    public string InteractMessage { get; private set; } = "Extract Data";
    [field: SerializeField]
    public bool CanInteract { get; private set; } = true;
    
    public void Interact(PlayerInteraction playerInteraction)
    {
        SoundManager.PlayEffect(extractSound, transform.position, 1f);
        extractDataEvent.Fire(targetData);
        CanInteract = false;
        // Renderer.materials returns a copy of the array, so the edited array must be assigned
        // back.
        var materials = renderer.materials;
        materials[0] = offScreen;
        renderer.materials = materials;
    }
}
