/*
 * Counts colliders inside the trigger and reports occupancy. Each collider that enters or leaves
 * fires OnEnter or OnExit once, so a body with two colliders fires twice.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerVolume : MonoBehaviour
{
    [SerializeField, Header("REMEMBER TO SET Layer to trigger")]
    private UnityEvent OnEnter;
    [SerializeField]
    private UnityEvent OnExit;

    int triggerCount;
    public bool IsOccupied => triggerCount > 0;
    private void Awake()
    {
        triggerCount = 0;    
    }

    private void OnTriggerEnter(Collider other)
    {
        triggerCount++;
        OnEnter?.Invoke();
    }

    private void OnTriggerExit(Collider other)
    {
        triggerCount--;
        OnExit?.Invoke();
    }
}
