/*
 * Describes a ground surface: its physic material and a set of footstep clips, one of which
 * GetRandomStep returns through GetRandomNoRepeat.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Data/Surface")]
public class SurfaceData : ScriptableObject
{
    [SerializeField]
    private AudioClip[] footSteps;
    [field: SerializeField]
    public PhysicMaterial PhysicMaterial { get; private set; }
    
    public AudioClip GetRandomStep()
    {
        return footSteps.GetRandomNoRepeat();
    }
}
