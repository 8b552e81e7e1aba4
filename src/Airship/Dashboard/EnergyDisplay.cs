/*
 * Shows four energy figures (supply, load, stored and capacity) as text using one shared format
 * string. Every label reads zero from Awake until the matching setter is called.
 */
using TMPro;
using UnityEngine;

namespace Airship.Dashboard
{
    public class EnergyDisplay : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI supply;
        [SerializeField] private TextMeshProUGUI load;
        [SerializeField] private TextMeshProUGUI stored;
        [SerializeField] private TextMeshProUGUI capacity;

        /// <summary>
        /// A composite format string that receives the value as {0}. A format without {0} would
        /// show the same text whatever the value is.
        /// </summary>
        [SerializeField] private string stringFormat = "{0:F2}";

        private void Awake()
        {

            SetSupply(0);
            SetLoad(0);
            SetStored(0);
            SetCapacity(0);
        }

        public void SetSupply(float val)
        {
            supply.text = string.Format(stringFormat, val);
        }

        public void SetLoad(float val)
        {
            load.text = string.Format(stringFormat, val);
        }

        public void SetStored(float val)
        {
            stored.text = string.Format(stringFormat, val);
        }

        public void SetCapacity(float val)
        {
            capacity.text = string.Format(stringFormat, val);
        }
    }

}
