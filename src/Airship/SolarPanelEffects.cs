/*
 * Each LateUpdate, fills a UI bar by the panel's CurrentOutputPercent, after the panel's Update
 * has set it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Airship
{
    public class SolarPanelEffects : MonoBehaviour
    {
        [SerializeField] private SolarPanel panel;

        [SerializeField] private Image outputUiBar;

        private Material dirtMaterial;

        private void Awake()
        {
            outputUiBar.fillAmount = 1;
        }

        private void LateUpdate()
        {
            outputUiBar.fillAmount = panel.CurrentOutputPercent;
        }
    }

}
