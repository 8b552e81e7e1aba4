/*
 * Each frame turns rotatingTransform so its forward axis points along the current wind direction.
 */
using UnityEngine;

public class WindVane : MonoBehaviour
{
    [SerializeField]
    Wind wind;
    [SerializeField]
    Transform rotatingTransform;

    void Update()
    {
        rotatingTransform.rotation = Quaternion.LookRotation(wind.CurrentWindDirection);
    }
}
