/*
 * Slides a door between its starting position and that position plus openOffset in local axes,
 * powered by a battery in batterySlot. Toggle picks Opening or Closing and enables the component.
 * Each Update draws powerDrawRate per second from the battery and, only while the draw succeeds,
 * advances openingProgress and moves the door by lerping. Reaching either end sets Open or Closed
 * and disables the component again.
 */
using UnityEngine;

public class PoweredDoor : MonoBehaviour
{
  public enum States { Open, Opening, Closed, Closing }

  [SerializeField]
  private float powerDrawRate = 1;

  [SerializeField]
  private ItemSlot batterySlot;


  [Tooltip("Speed will be calculated based off this")]
  [SerializeField]
  private float openingDuration = 1;

  [SerializeField]
  private Vector3 openOffset = Vector3.right;

  [SerializeField]
  private bool startClosed = true;


  public States State { get; private set; }


  private Vector3 closedPosition;
  private Vector3 openPosition;
  private float openingRate;
  private float openingProgress;
  private Battery battery;

  private void Awake()
  {
    closedPosition = transform.position;
    // TransformVector applies the door's rotation and scale, so openOffset is in local units. Both
    // end points are computed once here and stay fixed.
    openPosition = transform.position + transform.TransformVector(openOffset);
    // Progress runs from 0 (closed) to 1 (open), so a duration of 2 gains 0.5 per second.
    openingRate = 1 / openingDuration;

    if (startClosed) {
      State = States.Closed;
      openingProgress = 0;
    } else {
      State = States.Open;
      transform.position = openPosition;
      openingProgress = 1;
    }

    batterySlot.OnItemInserted += OnBatteryInserted;
    batterySlot.OnItemRemoved += OnBatteryRemoved;

    // The door stays idle until Toggle is called.
    enabled = false;
  }

  private void OnBatteryInserted(Item item)
  {
    battery = item as Battery;
  }

  private void OnBatteryRemoved(Item item)
  {
    battery = null;
  }

  public void Toggle()
  {
    // Toggling mid-motion reverses direction from the current progress instead of restarting.
    if (State == States.Open || State == States.Opening) {
      State = States.Closing;
    } else {
      State = States.Opening;  
    }

    Debug.Log($"state = {State}");

    enabled = true;
  }

  void Update()
  {
    // Without a battery, or when TryRemoveEnergy fails, the door holds its position but stays
    // enabled. It resumes once a draw succeeds.
    if (battery != null && battery.TryRemoveEnergy(powerDrawRate * Time.deltaTime)) {
      if (State == States.Opening) {
        UpdateOpening();
      } else if (State == States.Closing) {
        UpdateClosing();
      }
    }
  }

  private void UpdateOpening() {
    openingProgress += openingRate * Time.deltaTime;

    if (openingProgress >= 1) {
      openingProgress = 1;
      transform.position = openPosition;
      State = States.Open;

      enabled = false;
    } else {
      transform.position = Vector3.Lerp(closedPosition, openPosition, openingProgress);
    }
  }

  private void UpdateClosing() {
    openingProgress -= openingRate * Time.deltaTime;

    if (openingProgress <= 0) {
      openingProgress = 0;
      transform.position = closedPosition;
      State = States.Closed;

      enabled = false;
    } else {
      transform.position = Vector3.Lerp(closedPosition, openPosition, openingProgress);
    }
  }

  private void OnDrawGizmosSelected()
  {
      Gizmos.color = Color.cyan;
      Gizmos.DrawWireSphere(transform.position + transform.TransformVector(openOffset), 0.5f);
      Gizmos.DrawLine(transform.position, transform.position + transform.TransformVector(openOffset));
  }  
}
