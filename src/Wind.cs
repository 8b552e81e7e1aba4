/*
 * Pushes and twists a list of rigidbodies with wind. Update samples Perlin noise over level time
 * for wind and turbulence strength and advances both PerlinDirection fields. FixedUpdate then
 * applies force along the wind direction and torque along the turbulence direction, scaled per
 * body by size and altitude.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wind : MonoBehaviour
{
    [SerializeField]
    PerlinDirection direction;

    [SerializeField]
    float changeRate = 0.1f;
    [SerializeField]
    float amplitude = 100;

    [SerializeField]
    float maxAltitude = 100;

    [Header("Turbulence")]
    [SerializeField]
    PerlinDirection turbulence;
    [SerializeField]
    float turbulenceChangeRate = 0.1f;
    [SerializeField]
    float turbulenceAmplitude = 100;

    [Header("Affected")]
    [SerializeField]
    List<AffectedBody> affectedBodies = new List<AffectedBody>();

    [SerializeField]
    private ParticleSystem dustParticles;

    ParticleSystem.VelocityOverLifetimeModule dustVelocity;
    public Vector3 CurrentTorque => turbulence.Direction * turbulenceStrength;
    public float CurrentWindStrength { get; private set; }
    public Vector3 CurrentWindDirection => direction.Direction;

    float turbulenceStrength;

    void Start()
    {
        direction.Init();
        turbulence.Init();
        dustVelocity = dustParticles.velocityOverLifetime;
        foreach (var affectedBody in affectedBodies)
        {
            affectedBody.Init();
        }
    }
    
    void Update()
    {
        // Perlin noise gives roughly 0 to 1, so strength stays near 0 to amplitude; the different
        // fixed second coordinates keep strength and turbulence on separate noise rows.
        CurrentWindStrength = Mathf.PerlinNoise(Time.timeSinceLevelLoad * changeRate, 9000) * amplitude;
        direction.Update();
        turbulenceStrength = Mathf.PerlinNoise(Time.timeSinceLevelLoad * turbulenceChangeRate, 0.5f) * turbulenceAmplitude;
        turbulence.Update();
    }

    void FixedUpdate()
    {
        var windForce = direction.Direction * CurrentWindStrength;
        var windTorque = turbulence.Direction * turbulenceStrength;
        foreach (var affectedBody in affectedBodies)
        {
            // The force scales linearly with height up to maxAltitude: at y 50 with maxAltitude
            // 100 a body gets half its size factor, at or below 0 none, and above 100 all of it.
            var sizeFactor = Mathf.Clamp01(affectedBody.Rigidbody.position.y / maxAltitude) * affectedBody.SizeFactor;
            affectedBody.Rigidbody.AddForce(windForce * sizeFactor, ForceMode.Force);
            affectedBody.Rigidbody.AddTorque(windTorque * sizeFactor, ForceMode.Force);
        }
    }

    [System.Serializable]
    class AffectedBody
    {
        [field: SerializeField]
        public Rigidbody Rigidbody { get; private set; }
        [field: SerializeField]
        public float SizeFactor { get; private set; }

        public void Init()
        {
            // Overwrites any serialized value with twice the squared extents of the children's
            // combined bounds: extents (1, 1, 1) give 3 * 2 = 6.
            SizeFactor = BoundsUtility.GetCombinedBoundingBoxOfChildren(Rigidbody.transform).extents.sqrMagnitude * 2;
        }
    }
}
