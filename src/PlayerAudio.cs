/*
 * Plays footstep and landing sounds for the player. Start builds a lookup from physic material to
 * SurfaceData and subscribes to PlayerMovement.OnImpactGround. On each grounded frame with
 * horizontal velocity, a step timer counts down. When it expires, a ray below the player picks the
 * surface's step clip, or defaultSurface if none matches, and plays it beside one foot,
 * alternating sides.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAudio : MonoBehaviour
{
  [SerializeField]
  private PlayerMovement movement;

  [Header("Vars")]
  [SerializeField]
  private float stepSoundDelay = 1f;
  
  [SerializeField]
  private float runStepSoundDelay = 0.5f;
  
  [SerializeField]
  private float hardLandingVelocityThreshold = 16;

  [SerializeField]
  private float footSideOffset = 0.25f;

  [Header("Audio Clips")]
  [SerializeField]
  private SurfaceData[] surfaceDataArray;

  [SerializeField]
  private SurfaceData defaultSurface;
  
  [SerializeField]
  private AudioClip[] footStepSounds;
  
  [SerializeField]
  private AudioClip[] softLandingSounds;

  [SerializeField]
  private AudioClip[] hardLandingSounds;

  private float nextStepDelay;

  private Dictionary<PhysicMaterial, SurfaceData> surfaceDatabase;

  void Start()
  {
    surfaceDatabase = new Dictionary<PhysicMaterial, SurfaceData>();

    foreach (SurfaceData data in surfaceDataArray) {
      // Dictionary.Add throws on a duplicate key, so each PhysicMaterial may appear only once in
      // surfaceDataArray.
      surfaceDatabase.Add(data.PhysicMaterial, data);
    }

    movement.OnImpactGround += OnPlayerHitGround;
  }

  void Update()
  {
    if (movement.Controller.isGrounded) {
      Vector3 horizVel = movement.Controller.velocity;

      // Play stepping sound while running
      horizVel.y = 0;
      // Any horizontal movement steps, including moving purely along world X or Z.
      if (horizVel.x != 0 || horizVel.z != 0) {
        nextStepDelay -= Time.deltaTime;
        if (nextStepDelay < 0) {

          // Get the surface material to play proper sounds
          RaycastHit groundRay;
          PhysicMaterial groundMaterial = null;
          // The ray starts half a unit above the pivot and reaches one unit down, so it only finds
          // ground within half a unit below the pivot.
          if (Physics.Raycast(transform.position + Vector3.up * 0.5f, Vector3.down, out groundRay, 1)) {
            groundMaterial = groundRay.collider.sharedMaterial;
          }

          // Play proper sound
          if (groundMaterial != null && surfaceDatabase.ContainsKey(groundMaterial)) {
            SoundManager.PlayEffect(surfaceDatabase[groundMaterial].GetRandomStep(), transform.position + transform.right * footSideOffset);
          } else {
            // Play default surface footstep
            SoundManager.PlayEffect(defaultSurface.GetRandomStep(), transform.position + transform.right * footSideOffset);
          }
          

          // Flipping the sign alternates steps between the right and left of the player: +0.25,
          // then -0.25.
          footSideOffset *= -1;
          // Sprinting shortens the interval to 0.5 s, against 1 s with the default values.
          nextStepDelay = movement.IsSprinting ? runStepSoundDelay : stepSoundDelay;
        }
      }
    }
  }

  private void OnPlayerHitGround(float velocity) {
    // The velocity is the downward speed at touchdown, so anything above 16 by default picks a
    // hard-landing clip.
    if (velocity > hardLandingVelocityThreshold) {
      SoundManager.PlayEffect(hardLandingSounds.GetRandomNoRepeat(), transform.position);
    } else {
      SoundManager.PlayEffect(softLandingSounds.GetRandomNoRepeat(), transform.position);
    }
  }
}
