/*
 * A lever whose value follows the cursor's height on the dashboard while it is held. The
 * normalized value drives the handle's tilt between its starting rotation and rotationHigh. OnGrab
 * and OnRelease switch the tracking on and off.
 */
using UnityEngine;

namespace Airship.Dashboard
{
    public class Lever : NormalizedInput
    {
        [SerializeField] private Transform handleTransform;

        /// <summary>
        /// Taken from the handle's pose at Awake, so the lever must start at its low position in
        /// the scene.
        /// </summary>
        private float rotationLow;
        [SerializeField] private float rotationHigh;

        private float lowY;
        private float highY;
        [SerializeField] private float tipOffset = 0.2f;

        private float length;

        private bool isHeld;
        private float mouseOffset;

        private void Awake()
        {
            rotationLow = handleTransform.localEulerAngles.x;
            // The usable band spans tipOffset below and above the lever's local y. With tipOffset
            // 0.2 and y 1.0, it runs from 0.8 to 1.2, with a length of 0.4.
            lowY = transform.localPosition.y - tipOffset;
            highY = transform.localPosition.y + tipOffset;
            length = tipOffset * 2;
        }

        /// <summary>
        /// LateUpdate runs after the dashboard's Update has stored this frame's mouse position.
        /// </summary>
        private void LateUpdate()
        {
            if (isHeld)
            {
                // Clamping limits the value to 0 through 1. With lowY 0.8, length 0.4 and a mouse
                // y of 1.1, the value is 0.3 / 0.4 = 0.75.
                NormalizedValue = Mathf.Clamp((dashboard.MouseLocalPosition.y - lowY), 0, length) / length;
                handleTransform.localRotation = Quaternion.Euler(Mathf.Lerp(rotationLow, rotationHigh, NormalizedValue), 0, 0);
            }
        }

        public void OnGrab()
        {
            isHeld = true;
        }

        public void OnRelease()
        {
            isHeld = false;
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.DrawWireSphere(transform.position + transform.up * tipOffset, 0.1f);
            Gizmos.DrawLine(transform.position, transform.position + Quaternion.Euler(rotationHigh, 0, 0) * dashboard.transform.forward);
        }
    }
}
