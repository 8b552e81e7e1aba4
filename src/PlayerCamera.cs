/*
 * Provides first-person mouse look. Horizontal mouse motion yaws the body, and vertical motion
 * pitches the camera within cameraTiltLimits. Sitting disables the component and frees the cursor,
 * and standing re-enables it and locks the cursor again.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
  [SerializeField]
  private Transform bodyTransform;

  [SerializeField]
  private Transform cameraTransform;

  public Vector2 mouseMultipliers = new Vector2(4,4);

  [SerializeField]
  private Vector2 cameraTiltLimits = new Vector2(-75, 75);

  private float cameraXrotation;

  public Vector3 Forward => cameraTransform.forward;
  
  [Header("Events")]
  [SerializeField]
  private ScriptEventSitting sittingEvents;

  public void Awake()
  {
    ResetOrientation();

    Debug.Log("PlayerCamera is locking cursor");
    Cursor.lockState = CursorLockMode.Locked;

    sittingEvents.StandEvent += OnStand;
    sittingEvents.SitEvent += OnSit;
  }

  private void OnSit(DriverSeat seat) {
    Freeze();
  }

  private void OnStand(DriverSeat seat) {
    UnFreeze();
  }

  public void Freeze()
  {
    enabled = false;
    Cursor.lockState = CursorLockMode.None;
  }

  public void UnFreeze()
  {
    enabled = true;
    Cursor.lockState = CursorLockMode.Locked;
  }

  public void ResetOrientation()
  {
    cameraXrotation = 0;
    // Resets only the camera pitch and leaves the body yaw untouched.
    cameraTransform.localRotation = Quaternion.Euler(cameraXrotation, 0, 0);
  }

  public void Update()
  {
    bodyTransform.Rotate(new Vector3(0, Input.GetAxis("Mouse X")) * mouseMultipliers.x, Space.Self);
    
    // Pitch is tracked in its own field and clamped, so with limits of -75..75 it stops at those
    // angles. Subtracting the axis makes upward mouse motion tilt the view up.
    cameraXrotation = Mathf.Clamp(cameraXrotation - Input.GetAxis("Mouse Y") * mouseMultipliers.y, cameraTiltLimits.x, cameraTiltLimits.y);
    cameraTransform.localRotation = Quaternion.Euler(cameraXrotation, 0, 0);
  }
}
