/*
 * Produces a slowly wandering direction by sampling Perlin noise along three independent tracks,
 * one per axis. Init must run before Update so each track starts at a random point.
 */
using UnityEngine;

[System.Serializable]
public class PerlinDirection
{
    [SerializeField] private Vector3 Amplitude = new Vector3(1.0f, 1.0f, 1.0f);
    [SerializeField] private Vector3 ChangeSpeed = new Vector3(0.5f, 0.5f, 0.5f);

    private Vector3 direction;
    private Vector3 noiseOffsets;

    public Vector3 Direction => direction;

    public void Init()
    {
        noiseOffsets.x = Random.value;
        noiseOffsets.y = Random.value;
        noiseOffsets.z = Random.value;

        direction = new Vector3();
    }

    private float GetNormalizedPerlinValue(float offset)
    {
        return (Mathf.PerlinNoise(noiseOffsets.x, 0.0f) - 0.5f) * 2.0f;
    }

    public void Update()
    {
        // Each sample lies roughly in 0 to 1, and subtracting 0.5 centers it on zero so every axis
        // can go negative.
        direction.x = Mathf.PerlinNoise(noiseOffsets.x, 0.0f) - 0.5f;
        direction.y = Mathf.PerlinNoise(noiseOffsets.y, 0.0f) - 0.5f;
        direction.z = Mathf.PerlinNoise(noiseOffsets.z, 0.0f) - 0.5f;

        // Normalizing before scaling makes Amplitude set the length per axis, so the result is a
        // unit vector only when all amplitudes are 1.
        direction.Normalize();
        direction.Scale(Amplitude);

        // Each axis moves along its own noise track at ChangeSpeed per second, so the change is
        // smooth.
        noiseOffsets += ChangeSpeed * Time.deltaTime;
    }
}
