/*
 * An item slot that also carries the dashboard, power manager and ship rigidbody, which installed
 * airship components reach through it.
 */
using UnityEngine;

namespace Airship {
    public class AirshipComponentSlot : ItemSlot {
        [field: Header("Airship Specific")]
        [field: SerializeField] public Dashboard.ControlDashboard Dashboard { get; private set; }
        [field: SerializeField] public PowerManager PowerManager { get; private set; }
        [field: SerializeField] public Rigidbody ShipRigidbody { get; private set; }
    }
}
