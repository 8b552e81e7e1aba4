/*
 * Event asset with no payload; Fire does nothing when no one subscribes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Events/Void")]
public class ScriptEventVoid : ScriptableObject
{
    public event System.Action Event;
    public void Fire()
    {
        Event?.Invoke();
    }
}
