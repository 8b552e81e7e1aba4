/*
 * A slot on the ship that holds at most one AirshipComponent and reports it to an
 * AirshipComponentManager. A part assigned in installOnSpawn is installed at Start. Install and
 * Uninstall keep the held component, the manager's registration and the slot's collider in step.
 */
using UnityEngine;

namespace Airship
{
    public class ComponentSlot : MonoBehaviour, IInteractive
    {
        [field:Header("DO NOT USE, obsolete and I commented out critical code")]
        [field:SerializeField] public AirshipComponentManager ComponentManager { get; private set; }
        [field: SerializeField] public string InteractMessage { get; private set; } = "Install Part";
        /// <summary>
        /// Interaction is offered only while the slot is empty.
        /// </summary>
        public bool CanInteract => component == null;    
        [SerializeField] private Collider collider;
        [SerializeField] private GameObject installOnSpawn;
        [SerializeField] private AirshipComponentTypes compatibleType;
        private AirshipComponent component;
        private bool IsEmpty => component == null;

        private void Start()
        {
            // The spawn object must carry an AirshipComponent, because whatever GetComponent
            // returns is passed straight to Install.
            if(installOnSpawn != null)
            {
                var part = installOnSpawn.GetComponent<AirshipComponent>();
                Install(part);
            }
        }

        public void Interact(PlayerInteraction playerInteraction)
        {
            var inventory = playerInteraction.GetComponent<Inventory>();
            if (IsEmpty)
            {
                var activeItem = inventory.ActiveItem;
            }
        }

        /// <summary>
        /// ComponentManager must be assigned before this runs, including the automatic install in
        /// Start.
        /// </summary>
        public void Install(AirshipComponent newComponent)
        {
            component = newComponent;
            ComponentManager.RegisterComponent(newComponent);
            // Disabling the collider while a part is held keeps the slot out of physics and ray
            // queries until Uninstall enables it again.
            collider.enabled = false;
        }

        public void Uninstall()
        {
            ComponentManager.DeregisterComponent(component);
            component = null;
            collider.enabled = true;
        }

        private void OnDrawGizmos()
        {
            if(installOnSpawn != null)
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawLine(transform.position, installOnSpawn.transform.position);
            }
        }
    }
}
