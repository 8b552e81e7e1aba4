/*
 * Writes nav readings into text fields. The five numeric setters share stringFormat, while the GPS
 * setter uses its string verbatim.
 */
using TMPro;
using UnityEngine;

namespace Airship.Dashboard
{
    /// <summary>
    /// Shows altitude, climb, land speed, heading, height and GPS position as text.
    /// </summary>
    public class NavDisplay : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI altitude;
        [SerializeField] private TextMeshProUGUI climb;
        [SerializeField] private TextMeshProUGUI landSpeed;
        [SerializeField] private TextMeshProUGUI heading;
        [SerializeField] private TextMeshProUGUI height;
        [SerializeField] private TextMeshProUGUI gps;

        /// <summary>
        /// The default keeps two decimals, so 1234.567 shows as 1234.57, using the current
        /// culture's decimal separator.
        /// </summary>
        [SerializeField] private string stringFormat = "{0:F2}";

        public void SetAltitude(float val)
        {
            altitude.text = string.Format(stringFormat, val);
        }

        public void SetClimb(float val)
        {
            climb.text = string.Format(stringFormat, val);
        }

        public void SetLandSpeed(float val)
        {
            landSpeed.text = string.Format(stringFormat, val);
        }

        public void SetHeading(float val)
        {
            heading.text = string.Format(stringFormat, val);
        }

        public void SetHeight(float val)
        {
            height.text = string.Format(stringFormat, val);
        }

        public void SetGPS(string val)
        {
            gps.text = val;
        }
    }
}
