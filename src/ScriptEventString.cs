/*
 * Event asset carrying a string; Fire does nothing when no one subscribes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Events/String")]
public class ScriptEventString : ScriptableObject
{
    public event System.Action<string> Event;
    public void Fire(string msg)
    {
        Event?.Invoke(msg);
    }
}
