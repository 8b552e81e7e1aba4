/*
 * Shows the balloon's rest altitude and maximum altitude as text, formatted with stringFormat.
 * With the default "{0:F2}", 12.345 is shown as "12.35".
 */
using TMPro;
using UnityEngine;

namespace Airship.Dashboard
{
    public class BalloonDisplay : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI restAltitude;
        [SerializeField] private TextMeshProUGUI maxAltitude;
        [SerializeField] private string stringFormat = "{0:F2}";

        private void Awake()
        {
            // Both fields show zero from Awake until some other code sets real values.
            SetRestAltitude(0);
            SetMaxAltitude(0);
        }

        public void SetRestAltitude(float val)
        {
            restAltitude.text = string.Format(stringFormat, val);
        }

        public void SetMaxAltitude(float val)
        {
            maxAltitude.text = string.Format(stringFormat, val);
        }
    }
}
