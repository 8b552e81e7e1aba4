/*
 * Holds the runtime list of investigation targets; the list is not serialized and stays null until
 * Init creates an empty one.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(menuName = "Data/Investigation Data")]
public class InvestigationData : ScriptableObject
{
    [field: System.NonSerialized]
    public List<InvestigationTargetData> Targets { get; private set; }
    
    public void Init()
    {
        Targets = new List<InvestigationTargetData>();
    }
}
