/*
 * Shows an on or off state by swapping the renderer's material and, when a light is assigned,
 * enabling or disabling it; Awake applies initalState.
 */
using UnityEngine;

public class VisualIndicator : MonoBehaviour
{
    [SerializeField]
    private new Renderer renderer;
    [SerializeField]
    private Material onMaterial;
    [SerializeField]
    private Material offMaterial;
    [SerializeField]
    private new Light light;
    [SerializeField]
    private bool initalState;
    
    void Awake()
    {
        SetState(initalState);
    }
    
    public void SetState(bool isOn)
    {
        renderer.material = isOn ? onMaterial : offMaterial;
        if (light != null)
        {
            light.enabled = isOn;
        }
    }
}
