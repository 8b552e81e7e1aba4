/*
 * Event asset carrying an int; Fire does nothing when no one subscribes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Data/Events/Int")]
public class ScriptEventInt : ScriptableObject
{
    public event System.Action<int> Event;
    public void Fire(int value)
    {
        Event?.Invoke(value);
    }
}
