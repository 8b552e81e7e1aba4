/*
 * Moves a first-person player with a CharacterController. Update reads input while
 * PlayerControlled and calls Move. Move builds a horizontal velocity from input, projected onto
 * the ground slope when grounded, and adds a vertical velocity driven by jumping, gravity and a
 * fixed downward push. After moving, it detects landing and raises OnImpactGround with the
 * downward speed. Sitting and standing events release and retake control.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour, IControllable {
  [Header("Values")]
  [SerializeField] private float speed = 5;
  [SerializeField] private float runSpeed = 10;
  [SerializeField] private float jumpSpeed = 5;

[Header("Components")]
  [SerializeField] private CharacterController controller;

  public CharacterController Controller => controller;

  [SerializeField] private CapsuleCollider capsuleCollider;
  [SerializeField] private Transform cameraTransform;

  /// <summary>
  /// field: SerializeField exposes the auto-property's backing field in the inspector.
  /// </summary>
  [field: SerializeField]
  public bool PlayerControlled { get; private set; } = true;
  public bool IsSprinting { get; private set; }
  public event Action<float> OnImpactGround;


  private Vector3 spawnPosition;

  [Tooltip("Used to see if player can stand, make sure to exclude player layer")]
  [SerializeField] private LayerMask worldCollisionMask;


  private Vector3 groundVelocity;
  private float verticalVelocity;


  [Header("Events")]
  [SerializeField]
  private ScriptEventSitting sittingEvents;

  private bool groundedLastFrame;
  
  public void ReleaseControl() {
    // Move stops running while control is released, so verticalVelocity keeps its value until
    // control returns.
    groundVelocity.x = groundVelocity.z = 0;
    PlayerControlled = false;
  }

  public void TakeControl() {
    PlayerControlled = true;
  }

  private void OnSit(DriverSeat seat) {
    ReleaseControl();
  }

  private void OnStand(DriverSeat seat) {
    TakeControl();
  }

  private void Awake() {
    groundVelocity = Vector3.zero;
    verticalVelocity = 0;

    Cursor.lockState = CursorLockMode.Locked;
    spawnPosition = transform.position;

    sittingEvents.StandEvent += OnStand;
    sittingEvents.SitEvent += OnSit;
  }

  public void Respawn() {
    Teleport(spawnPosition);
  }

  public void Teleport(Vector3 destination) {
    Teleport(destination, transform.eulerAngles.y);
  }

  public void Teleport(Vector3 destination, float yRotation) {
    // The controller is disabled while the transform is set, because an enabled
    // CharacterController can override a direct position change.
    controller.enabled = false;
    transform.position = destination;
    transform.rotation = Quaternion.Euler(0, yRotation, 0);
    controller.enabled = true;
  }

  public void SetVerticalVelocity(float y) {
    verticalVelocity = y;
  }

  private void Update() {
    if (PlayerControlled) {
      IsSprinting = Input.GetButton("Sprint");
      Move();
    }
  }

  private Vector3 GetGroundNormal() {
    RaycastHit hit;

    // Casts a one-unit ray from half a unit above the pivot and returns world up when nothing is
    // hit, so movement is then treated as flat.
    if (Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), Vector3.down, out hit, 1)) {
      return hit.normal;
    }

    return Vector3.up;
  }

  private void Move() {
    groundedLastFrame = controller.isGrounded;

    Vector2 input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    // Clamping keeps input at length 1 or less, so (1,1) becomes about (0.71,0.71) and diagonal
    // movement is no faster.
    input = Vector2.ClampMagnitude(input, 1);
    groundVelocity.x = 0;
    groundVelocity.y = 0;
    groundVelocity.z = 0;

    float targetSpeed = IsSprinting ? runSpeed : speed;

    if (controller.isGrounded) {

      Vector3 planeNormal = GetGroundNormal();

      // Projecting onto the slope plane makes movement follow the ground. The projection also
      // shortens the vector, for example to about 0.87 (cos 30°) when moving straight along a 30°
      // slope.
      groundVelocity += input.x * Vector3.ProjectOnPlane(transform.right, planeNormal) * targetSpeed;
      groundVelocity += input.y * Vector3.ProjectOnPlane(transform.forward, planeNormal) * targetSpeed;

      if (Input.GetButtonDown("Jump")) {
        verticalVelocity = jumpSpeed;
      } else if (verticalVelocity < 0) {
        // While grounded and falling, vertical speed is pinned to -10 so the controller keeps
        // pressing down. A zero or positive value, such as one set by SetVerticalVelocity, is
        // kept.
        verticalVelocity = -10;
      }
      
    } else {
      groundVelocity += input.x * transform.right * targetSpeed;
      groundVelocity += input.y * transform.forward * targetSpeed;

      // In the air, gravity accumulates each frame, and steering uses full speed without slope
      // projection.
      verticalVelocity += Physics.gravity.y * Time.deltaTime;
    }

    controller.Move(groundVelocity * Time.deltaTime + Vector3.up * verticalVelocity * Time.deltaTime);

    // Walking off a ledge zeroes the leftover downward speed, so the fall starts from rest rather
    // than at -10.
    if (!controller.isGrounded && groundedLastFrame && verticalVelocity < 0) {
      verticalVelocity = 0;
    }

    if (controller.isGrounded && !groundedLastFrame) {
      // Landing reports the negated vertical speed, so a fall at -20 reports 20.
      OnImpactGround?.Invoke(-verticalVelocity);
    }
  }

  private void OnControllerColliderHit(ControllerColliderHit hit)
  {
      hit.gameObject.GetComponent<ICharacterControllerHitReceiver>()?.OnHit(hit);

      // Hitting a ceiling while rising stops the upward speed, so the fall starts at once.
      if ((controller.collisionFlags & CollisionFlags.Above) != 0 && verticalVelocity > 0) {
        verticalVelocity = 0;
      }
  }
}
