/*
 * Turns a mount around its local y axis to follow the dashboard steering slider, spanning maxAngle
 * at 0, zero at 0.5 and -maxAngle at 1.
 */
using UnityEngine;

namespace Airship
{
    public class RotatingMount : MonoBehaviour
    {
        [SerializeField] private AirshipComponentSlot slot;

        [SerializeField] private Transform rotationRoot;

        [SerializeField] private float maxAngle = 25;
        
        private void Awake()
        {
            // slot.Dashboard must already be available at Awake.
            slot.Dashboard.Steering.OnChange += SetSteering;
        }

        private void SetSteering(float steering)
        {
            rotationRoot.localRotation = Quaternion.Euler(0, Mathf.Lerp(maxAngle, -maxAngle, steering), 0);
        }
    }

}
