/*
 * Builds one component list for each AirshipComponentTypes value and registers every
 * AirshipComponent found under this object at Awake. Energy calls are passed on to the assigned
 * PowerManager, so BatteryManager must be set before any of them run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Airship
{
    public class AirshipComponentManager : MonoBehaviour
    {
        [field: Header("DO NOT USE, obsolete and I commented out critical code")]
        [field:SerializeField] public Dashboard.ControlDashboard Dashboard { get; private set; }
        [SerializeField] private ItemSlot[] slots;
        /// <summary>
        /// Indexed by the integer value of AirshipComponentTypes, with one list per enum member.
        /// </summary>
        private List<AirshipComponent>[] components;
        [SerializeField] private PowerManager BatteryManager;

        private void Awake()
        {
            // The array length comes from the enum's member count, so adding a type to the enum
            // adds a list here.
            int typeCount = System.Enum.GetValues(typeof(AirshipComponentTypes)).Length;
            components = new List<AirshipComponent>[typeCount];
            for (int i = 0; i < typeCount; i++)
            {
                components[i] = new List<AirshipComponent>();
            }

            var childComponents = GetComponentsInChildren<AirshipComponent>();

            foreach(var c in childComponents)
            {
                RegisterComponent(c);
            }
        }

        public void RegisterComponent(AirshipComponent component)
        {
        }

        public void DeregisterComponent(AirshipComponent component)
        {

        }

        public bool HasEnergy()
        {
            return BatteryManager.HasEnergy; 
        }

        public void AddEnergy(float amount)
        {
            BatteryManager.AddEnergy(amount);
        }

        /// <summary>
        /// Succeeds when the full amount is stored, or when allowInsufficient is true and any
        /// energy remains. For example, with 3 stored and 5 requested, it returns true only when
        /// allowInsufficient is set, and it still asks to remove all 5.
        /// </summary>
        public bool TryRemoveEnergy(float amount, bool allowInsufficient = false)
        {
            if (BatteryManager.TotalEnergy >= amount
                || (allowInsufficient && BatteryManager.HasEnergy))
            {
                BatteryManager.RemoveEnergy(amount);
                return true;
            }
            return false;
        }

    }
}
