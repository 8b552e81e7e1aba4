/*
 * A serializable record naming an investigation target, with its scene transform and an icon.
 */
using UnityEngine;

[System.Serializable]
public class InvestigationTargetData
{
    [field:SerializeField] public string  Name  { get; private set; } = "Crashed Drone";
    [field:SerializeField] public Transform Transform { get; private set; }
    [field:SerializeField] public Texture2D Icon { get; private set; }
}
