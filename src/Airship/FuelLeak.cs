using UnityEngine;

namespace Airship {
    /// <summary>
    /// Drains the attached tank while present; interacting removes the leak and stops the drain.
    /// </summary>
    public class FuelLeak : MonoBehaviour, IInteractive {
        [field:SerializeField] public string InteractMessage { get; private set; } = "Repair";
        [SerializeField] private float drainRate = 0.1f;

        public FuelTank tank;
        
        public bool CanInteract => true;
            
        // Start is called before the first frame update
        void Start() {
        }

        // Update is called once per frame
        void Update() {
            // Does nothing until a tank is assigned.
            if (tank != null) {
                // yes, this isn't true to the game's design
                tank.Remove(drainRate * Time.deltaTime);
            }
        }

        public void Interact(PlayerInteraction playerInteraction) {
            Destroy(gameObject);
        }
    }
}
