/*
 * Lets an object receive the ControllerColliderHit from a character controller's collisions.
 */
using UnityEngine;

public interface ICharacterControllerHitReceiver
{
    void OnHit(ControllerColliderHit hit);
}
