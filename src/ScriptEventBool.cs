/*
 * Event asset carrying a bool; Fire does nothing when no one subscribes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Events/Bool")]
public class ScriptEventBool : ScriptableObject
{
    public event System.Action<bool> Event;
    public void Fire(bool flag)
    {
        Event?.Invoke(flag);
    }
}
