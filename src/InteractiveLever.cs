/*
 * A two-state lever. Each interaction flips the state, raises the up or down event, sets the
 * animator bool and plays a sound, and the prompt text follows the current state.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractiveLever : MonoBehaviour, IInteractive
{
    [SerializeField] private UnityEvent OnUp;
    [SerializeField] private UnityEvent OnDown;

    [SerializeField] public string interactMessageUp = "Pull Down";
    [SerializeField] public string interactMessageDown = "Push Up";

    [SerializeField] private Animator animator;
    [SerializeField] private string animationBoolName = "IsUp";
    [SerializeField] private bool startUp = true;

    private bool isUp;

    [SerializeField] private AudioClip sound;

    [field: SerializeField] public bool CanInteract { get; private set; } = true;

    public string InteractMessage
    {
        get
        {
            // The prompt names the action the next interaction performs, so an up lever offers
            // "Pull Down".
            if(isUp)
            {
                return interactMessageUp;
            }
            else
            {
                return interactMessageDown;
            }
        }
    }

    private void Awake()
    {
        // Syncs the animator to the starting state without raising either event.
        isUp = startUp;
        animator.SetBool(animationBoolName, isUp);
    }

    public void Interact(PlayerInteraction pi)
    {
        // The state flips before the events, so each event matches the lever's new position.
        isUp = !isUp;

        if(isUp)
        {
            OnUp?.Invoke();
        }
        else
        {
            OnDown?.Invoke();
        }

        animator.SetBool(animationBoolName, isUp);

        SoundManager.PlayEffect(sound, transform.position, 1);
    }

    public void Lock()
    {
        // Interact does not check CanInteract, so the lock relies on the caller honoring the flag.
        CanInteract = false;
    }
}
