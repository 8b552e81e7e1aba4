/*
 * Gives the player a boost limited by a cooldown. Pressing the button sets PlayerMovement's
 * vertical velocity to jumpSpeed and announces the cooldown length through StartCoolDown.
 */
using UnityEngine;
using System;

public class JumpJet : MonoBehaviour
{
  public event Action<float> StartCoolDown;

  [SerializeField]
  private string inputButtonName = "Jump";

  [SerializeField]
  private float jumpSpeed = 25f;

  [SerializeField]
  private float coolDown = 5f;

  [SerializeField]
  private PlayerMovement movement;

  private float nextUseTime;

  void Start()
  {
  }

  void Update()
  {
    // Works in mid-air, since it checks only the cooldown and player control, not grounding.
    if (Time.timeSinceLevelLoad > nextUseTime && Input.GetButtonDown(inputButtonName) && movement.PlayerControlled) {
      movement.SetVerticalVelocity(jumpSpeed);
      nextUseTime = Time.timeSinceLevelLoad + coolDown;
      StartCoolDown?.Invoke(coolDown);
    }
  }
}
