/*
 * Holds the references to every dashboard control and display, so the ship's parts can subscribe
 * to switches and sliders through one object. Each frame it casts the camera's mouse ray onto the
 * plane of the dashboard's front face and stores the hit in dashboard-local coordinates. Controls
 * such as Lever read that value to follow the cursor.
 */
using UnityEngine;

namespace Airship.Dashboard
{

    public class ControlDashboard : MonoBehaviour
    {
        [field: SerializeField] public DriverSeat Seat { get; private set; }

        [field:Header("Switches & Sliders")]
        [field: SerializeField] public Switch IgnitionPropulsion { get; private set; }
        [field: SerializeField] public Switch IgnitionLift { get; private set; }
        [field: SerializeField] public NormalizedInput Throttle { get; private set; }
        [field: SerializeField] public NormalizedInput Steering { get; private set; }
        [field: SerializeField] public NormalizedInput Lifting { get; private set; }

        [field: Header("Gadget related")]
        [field: SerializeField] public Switch LightSwitch { get; private set; }
        [field: SerializeField] public Button HornButton { get; private set; }

        [field: Header("Displays")]
        [field: SerializeField] public BalloonDisplay BalloonDisplay { get; private set; }
        [field: SerializeField] public NavDisplay NavDisplay { get; private set; }
        [field: SerializeField] public EnergyDisplay EnergyDisplay { get; private set; }
        [field: SerializeField] public WarningLights WarningLights { get; private set; }

        /// <summary>
        /// Kept in the dashboard's local space, so it stays valid while the ship moves and turns.
        /// </summary>
        public Vector3 MouseLocalPosition => mouseLocalPosition;

        [SerializeField] private Camera camera;
        private Vector3 mouseLocalPosition;
        /// <summary>
        /// A single Plane instance is reused. It is moved each time it is used because the
        /// dashboard moves with the ship.
        /// </summary>
        private Plane plane;

        private void Awake()
        {
            plane = new Plane(transform.forward, transform.position);
        }

        public void OnPlayerSitsDown()
        {
        }

        public void OnPlayerStandsUp()
        {
        }

        private void Update()
        {
            var ray = camera.ScreenPointToRay(Input.mousePosition);
            // Refreshing the plane every frame keeps it on the dashboard's current pose rather
            // than its pose at Awake.
            plane.SetNormalAndPosition(transform.forward, transform.position);
            float distance = 0;
            // When the ray misses the plane, for example when it runs parallel to the plane, the
            // previous position is kept.
            if (plane.Raycast(ray, out distance))
            {
                mouseLocalPosition = transform.InverseTransformPoint(ray.GetPoint(distance));
            }
        }

        /// <summary>
        /// Offsets the plane by height along the dashboard's forward axis before raycasting, so it
        /// can pick points in front of or behind the panel surface. It overwrites the same field
        /// that Update writes, so MouseLocalPosition reflects whichever call ran last. On a miss it
        /// returns the last stored value.
        /// </summary>
        public Vector3 GetMousePositionAtHeight(float height)
        {
            var ray = camera.ScreenPointToRay(Input.mousePosition);
            plane.SetNormalAndPosition(transform.forward, transform.position + transform.forward * height);
            float distance = 0;
            if (plane.Raycast(ray, out distance))
            {
                mouseLocalPosition = transform.InverseTransformPoint(ray.GetPoint(distance));
            }
            return mouseLocalPosition;
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.DrawLine(transform.position, transform.position + transform.forward);
        }
    }
}
