/*
 * Turns the scene's skybox material each frame by advancing its _Rotation value at rotationRate
 * per second; at the default of 5, the value reaches 360 after 72 s.
 */
using UnityEngine;

public class RotateSkybox : MonoBehaviour
{
    [SerializeField]
    private float rotationRate = 5;
    private Material skyMaterial;
    private float rotation = 0;
    
    private void Start()
    {
        skyMaterial = RenderSettings.skybox;
    }

    void Update()
    {
        rotation = rotation + rotationRate * Time.deltaTime;
        skyMaterial.SetFloat("_Rotation", rotation);
    }
}
