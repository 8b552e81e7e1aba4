using UnityEngine;

/// <summary>
/// Holds the scene's sun and shares the direction its light travels.
/// </summary>
public class AtmosphereManager : MonoBehaviour
{
    [SerializeField] private Light sun;

    public static Vector3 SunDirection { get; private set; }

    private void Awake()
    {
        SunDirection = sun.transform.forward;
    }

    private void Update()
    {
        SunDirection = sun.transform.forward;
    }
}
