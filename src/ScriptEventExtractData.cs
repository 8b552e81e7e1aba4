/*
 * Event asset carrying an investigation target's data; Fire does nothing when no one subscribes.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Data/Events/Extract Data")]
public class ScriptEventExtractData : ScriptableObject
{
    public event System.Action<InvestigationTargetData> Event;
    public void Fire(InvestigationTargetData data)
    {
        Event?.Invoke(data);
    }
}
