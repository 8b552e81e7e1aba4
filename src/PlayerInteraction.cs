/*
 * Each frame casts a ray from OriginTransform against layerMask to find an IInteractive whose
 * CanInteract is true. It raises the static OnTargetChange when a new target appears and
 * OnLoseTarget when there is none. Pressing the Interact button calls Interact on the current
 * target. The ray origin arrives through the camera-transform event.
 */
using System;
using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{
  public Transform OriginTransform;

  [SerializeField]
  private float Range = 4;

  [SerializeField]
  private LayerMask layerMask;

  public static event Action<IInteractive> OnTargetChange;
  public static event Action OnLoseTarget;

  private IInteractive target;
  private IInteractive targetLastFrame;

  [SerializeField]
  private ScriptEventTransform onCameraTransformChange;

  RaycastHit hit;

  public void Awake() {
    targetLastFrame = null;
    onCameraTransformChange.Event += SetCameraTransform;
  }

  private void SetCameraTransform(Transform tf) {
    OriginTransform = tf;
  }

  public void Update()
  {
    // Cleared every frame so that target holds only this frame's result, while targetLastFrame
    // keeps the previous result for change detection.
    target = null;

    if (Physics.Raycast(OriginTransform.position, OriginTransform.forward, out hit, Range, layerMask.value)) {
      GetInteractive();

      if (target != null && target != targetLastFrame) {
        OnTargetChange?.Invoke(target);
      } else if (target == null) {
        // Fires on every frame the ray hits something that is not interactive, not only on the
        // transition.
        OnLoseTarget?.Invoke();
      }
        
    } else if (targetLastFrame != null) {
      OnLoseTarget?.Invoke();
    }

    targetLastFrame = target;

    if (target != null && Input.GetButtonDown("Interact")) {
      target.Interact(this);
    }
  }

  public void Interact() {
    // Unlike Update, this ray ignores layerMask and looks only at the hit transform's parent.
    if (Physics.Raycast(OriginTransform.position, OriginTransform.forward, out hit, Range)) {
      hit.transform.parent?.GetComponent<IInteractive>()?.Interact(this);
    }
  }

  /// <summary>
  /// Looks for the component on the hit collider, then on its parent, then on the attached
  /// rigidbody's object. A target reporting CanInteract false counts as none.
  /// </summary>
  private void GetInteractive() {
    target = hit.collider.transform.GetComponent<IInteractive>();

    if (target == null) {
      target = hit.collider.transform.parent?.GetComponent<IInteractive>();
    }

    if (target == null && hit.rigidbody != null) {
      target = hit.rigidbody.transform.GetComponent<IInteractive>();
    }

    if (target != null && target.CanInteract == false) {
      target = null;
    }
  }
}
