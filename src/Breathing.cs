/*
 * Models the player's remaining air as a countdown. Inside pollution volumes, the first registered
 * volume decides whether air refills or drains; outdoors, a curve over the normalized height sets
 * the drain rate. The normalized value is published every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Breathing : MonoBehaviour, IPollutionReceiver
{
    [SerializeField]
    [Tooltip("Given I havent decided if it's oxygen tank or gas mask, var names are ambigious")]
    private float duration = 360.0f;

    [SerializeField] private ScriptEventFloat onOxygenChange;

    [SerializeField] private float restoreRate = 60.0f;
    public float timeLeft { get; private set; }
    [SerializeField] private float pollutionMaxAltitude = 400.0f;

    [Header("Air Pollution")]
    [SerializeField] private AnimationCurve pollutionCurve;

    private List<PollutionVolume> volumes;

    public float NormalizedOxygen => timeLeft / duration;

    public int volumeCount => volumes.Count;

    private void Awake()
    {
        timeLeft = duration;
        volumes = new List<PollutionVolume>();
    }

    private float GetOutdoorPollution() 
        => pollutionCurve.Evaluate(Mathf.Clamp01(transform.position.y / pollutionMaxAltitude));

    private void Update()
    {
        if(volumes.Count > 0)
        {
            // Only the earliest added volume counts, so with overlapping volumes the first one
            // entered wins until it is removed.
            if(volumes[0].AirPollution == 0)
            {
                timeLeft = Mathf.Min(timeLeft + restoreRate * Time.deltaTime, duration);
            }
            else
            {
                // Drain is not clamped, so timeLeft and NormalizedOxygen can go below zero.
                timeLeft -= Time.deltaTime * volumes[0].AirPollution;
            }
        }
        else
        {
            timeLeft -= Time.deltaTime * GetOutdoorPollution();
        }

        onOxygenChange.Fire(NormalizedOxygen);

        if(timeLeft <= 0.0f)
        {
            // Once air runs out this logs every frame.
            Debug.Log("Out of air, player should expire");
        }
    }

    public void AddVolume(PollutionVolume volume) => volumes.Add(volume);
    public void RemoveVolume(PollutionVolume volume) => volumes.Remove(volume);
}
