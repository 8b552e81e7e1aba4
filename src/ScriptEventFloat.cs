/*
 * Event asset carrying a float; Fire does nothing when no one subscribes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Events/Float")]
public class ScriptEventFloat : ScriptableObject
{
    public event System.Action<float> Event;
    public void Fire(float value)
    {
        Event?.Invoke(value);
    }
}
