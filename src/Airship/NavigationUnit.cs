/*
 * Feeds the dashboard's navigation display every frame with altitude, climb rate, ground speed,
 * heading, height above ground and GPS position, all read from the ship's rigidbody. While the
 * unit is damaged, the same readings are shown distorted by random offsets and multipliers. These
 * are drawn once per Damage call, so the wrong values stay consistent until the next Damage.
 */
using Airship.Dashboard;
using UnityEngine;

namespace Airship
{
    public class NavigationUnit : MonoBehaviour
    {
        [SerializeField] private ControlDashboard dashboard;
        [SerializeField] private Rigidbody rigidbody;
        [SerializeField] private Transform groundDistanceCheckOrigin;

        [Header("Vars")]
        [SerializeField] private CoordinateSystem coordinateSystem;

        [SerializeField] private ErrorOffsetsRanges errorOffsetRanges;

        /// <summary>
        /// Selects which update path runs each frame.
        /// </summary>
        private bool isDamaged;
        /// <summary>
        /// Created in Awake, so Damage must not be called earlier.
        /// </summary>
        private ErrorOffsets errorOffsets;

        private void Awake()
        {
            errorOffsets = new ErrorOffsets();
        }

        /// <summary>
        /// Each call draws a fresh set of errors, even if the unit is already damaged.
        /// </summary>
        public void Damage()
        {
            isDamaged = true;
            errorOffsets.Randomize(errorOffsetRanges);
        }

        /// <summary>
        /// The stored offsets are left as they are but go unused until the next Damage draws new
        /// ones.
        /// </summary>
        public void Repair()
        {
            isDamaged = false;
        }

        private void Update()
        {
            if (!isDamaged)
            {
                UpdateNormal();   
            }
            else
            {
                UpdateError();
            }
        }

        private void UpdateNormal()
        {
            dashboard.NavDisplay.SetAltitude(rigidbody.position.y);
            dashboard.NavDisplay.SetClimb(rigidbody.velocity.y);
            // Zeroing y leaves only the horizontal velocity, so climbing does not count toward
            // land speed.
            Vector3 landSpeed = rigidbody.velocity;
            landSpeed.y = 0;
            dashboard.NavDisplay.SetLandSpeed(landSpeed.magnitude);
            dashboard.NavDisplay.SetHeading(rigidbody.transform.eulerAngles.y);

            // When the downward ray hits nothing, the height reads float.MaxValue.
            float height = float.MaxValue;
            if (Physics.Raycast(groundDistanceCheckOrigin.position, Vector3.down, out RaycastHit hit))
            {
                height = hit.distance;
            }
            dashboard.NavDisplay.SetHeight(height);

            dashboard.NavDisplay.SetGPS(coordinateSystem.WorldPositionToGPS(rigidbody.position));
        }

        private void UpdateError()
        {
            dashboard.NavDisplay.SetAltitude(rigidbody.position.y + errorOffsets.PositionOffset.y);
            dashboard.NavDisplay.SetClimb(rigidbody.velocity.y * errorOffsets.ClimbMultiplier);
            Vector3 landSpeed = rigidbody.velocity;
            landSpeed.y = 0;
            dashboard.NavDisplay.SetLandSpeed(landSpeed.magnitude * errorOffsets.LandSpeedMultiplier);
            // Repeat wraps the heading into 0 to 360. For example, 300 + 120 becomes 60, and 30 -
            // 150 becomes 240.
            dashboard.NavDisplay.SetHeading(Mathf.Repeat(rigidbody.transform.eulerAngles.y + errorOffsets.HeadingOffset, 360));

            float height = float.MaxValue;
            if (Physics.Raycast(groundDistanceCheckOrigin.position, Vector3.down, out RaycastHit hit))
            {
                height = hit.distance;
            }
            // Adding a few units to float.MaxValue leaves it at float.MaxValue, so a miss still
            // reads as the maximum.
            dashboard.NavDisplay.SetHeight(height + errorOffsets.HeightOffset);

            // The same position offset shifts both the altitude and the GPS reading, so the two
            // faulty readings agree with each other.
            dashboard.NavDisplay.SetGPS(coordinateSystem.WorldPositionToGPS(rigidbody.position + errorOffsets.PositionOffset));
        }

        /// <summary>
        /// Each Vector2 holds a minimum in x and a maximum in y. Serializable exposes the ranges in
        /// the inspector.
        /// </summary>
        [System.Serializable]
        private class ErrorOffsetsRanges
        {
            public Vector2 ClimbMultiplier = new Vector2(1.1f, 1.5f);
            public Vector2 LandSpeedMultiplier = new Vector2(1.1f, 1.5f);
            public Vector2 HeightOffset = new Vector2(2, 8);
            public Vector2 HeadingOffset = new Vector2(90, 180);
            [Header("Includes Altitude")]
            public Vector3 PositionOffsetMinimum = new Vector3(20, 5, 20);
            public Vector3 PositionOffsetMaximum = new Vector3(100, 20, 100);
        }

        private class ErrorOffsets
        {
            public float ClimbMultiplier;
            public float LandSpeedMultiplier;
            public float HeightOffset;
            public float HeadingOffset;
            public Vector3 PositionOffset;

            /// <summary>
            /// With the default ranges, climb and land-speed readings are scaled up by 1.1 to 1.5
            /// times, the height is off by 2 to 8 units and the heading is off by 90 to 180
            /// degrees.
            /// </summary>
            public void Randomize(ErrorOffsetsRanges ranges)
            {
                ClimbMultiplier = Random.Range(ranges.ClimbMultiplier.x, ranges.ClimbMultiplier.y);
                LandSpeedMultiplier = Random.Range(ranges.LandSpeedMultiplier.x, ranges.LandSpeedMultiplier.y);
                HeightOffset = Random.Range(ranges.HeightOffset.x, ranges.HeightOffset.y);
                // Height and heading each have about an even chance of having their sign flipped,
                // so the error can go either way.
                if(Random.value > 0.5f)
                {
                    HeightOffset *= -1;
                }
                HeadingOffset = Random.Range(ranges.HeadingOffset.x, ranges.HeadingOffset.y);
                if (Random.value > 0.5f)
                {
                    HeadingOffset *= -1;
                }
                // The position offset is never given a flipped sign, so each axis stays between
                // its minimum and maximum component.
                PositionOffset = new Vector3(Random.Range(ranges.PositionOffsetMinimum.x, ranges.PositionOffsetMaximum.x), 
                                             Random.Range(ranges.PositionOffsetMinimum.y, ranges.PositionOffsetMaximum.y), 
                                             Random.Range(ranges.PositionOffsetMinimum.z, ranges.PositionOffsetMaximum.z));
            }
        }
    }
}
