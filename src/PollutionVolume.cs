/*
 * Trigger box that tells an IPollutionReceiver when it enters and leaves. It counts colliders so
 * that a receiver made of several colliders is added once and removed only when its last collider
 * exits.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PollutionVolume : MonoBehaviour
{
  [field: Header("Make sure to set layer to player")]
  [field:SerializeField, Range(0, 1)]
  public float AirPollution { get; private set; } = 1;

  private bool playerInside;
  private int collidersInside;

  private void OnTriggerEnter(Collider other) {
    collidersInside++;
    if (!playerInside) {
      // The entering collider must carry an IPollutionReceiver, which is why the header asks for
      // the player layer.
      other.GetComponent<IPollutionReceiver>().AddVolume(this);
      playerInside = true;
    } else {
      Debug.Log("Pollution Volume enter triggered twice");
    }
    
  }

  private void OnTriggerExit(Collider other) {
    // The receiver leaves only with the last of its colliders.
    if (--collidersInside > 0) {
      return;
    }
    playerInside = false;
    other.GetComponent<IPollutionReceiver>().RemoveVolume(this);
  }
}
