/*
 * Event asset carrying a Transform; Fire does nothing when no one subscribes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Events/Transform")]
public class ScriptEventTransform : ScriptableObject
{
    public event System.Action<Transform> Event;
    public void Fire(Transform transform)
    {
        Event?.Invoke(transform);
    }
}
