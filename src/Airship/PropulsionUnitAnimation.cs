/*
 * Drives the engine's visuals and sound from a PropulsionUnit. The propeller spins and the engine
 * body wobbles in proportion to ThrottledPower, and the audio volume follows the same value. The
 * damaged-state objects are shown and hidden through the engine's OnDamaged and OnRepaired events.
 */
using UnityEngine;

namespace Airship
{
    public class PropulsionUnitAnimation : MonoBehaviour
    {
        [Header("External References")]
        [SerializeField] private PropulsionUnit engine;
        [SerializeField] private GameObject damagedRoot;

        [Header("Components")]
        [SerializeField] private Transform engineRoot;
        [SerializeField] private Transform propellorRoot;
        [SerializeField] private AudioSource audio;
        [SerializeField] private PerlinDirection engineRotationNoise;

        [Header("Vars")]
        [SerializeField] private float propellorMaximumRotationSpeed = 1440f;
        [SerializeField] private float maxRudderAngle = 45f;

        private void Awake()
        {
            // Each propeller starts at a random angle, so several engines do not look identical.
            propellorRoot.localRotation = Quaternion.Euler(0f, 0f, Random.Range(0, 360));
            engineRotationNoise.Init();
            // Subscribes in Awake, so engine must be assigned in the scene before this component
            // wakes.
            engine.OnPowerOn += OnPowerOn;
            engine.OnDamaged += OnDamaged;
            engine.OnRepaired += OnRepaired;
            damagedRoot.SetActive(false);
        }

        private void OnPowerOn()
        {
            if(!audio.isPlaying)
            {
                audio.Play();
            }
        }

        private void OnDamaged(AirshipComponent ac)
        {
            damagedRoot.SetActive(true);
        }

        private void OnRepaired(AirshipComponent ac)
        {
            damagedRoot.SetActive(false);
        }

        private void Update()
        {

            // Sound is started by OnPowerOn or when throttled power comes back, and stopped here
            // once throttled power reaches zero, which includes full rudder.
            if (engine.ThrottledPower != 0)
            {
                if(!audio.isPlaying)
                {
                    audio.Play();
                }
                // Volume follows throttled power directly.
                audio.volume = engine.ThrottledPower;
                // Degrees per second scale with throttled power, so 1440 at 0.5 turns the
                // propeller 720 degrees per second.
                propellorRoot.Rotate(0f, 0f, propellorMaximumRotationSpeed * engine.ThrottledPower * Time.deltaTime, Space.Self);

                engineRotationNoise.Update();
                // The noise direction is scaled by throttled power, so the engine shakes harder at
                // higher output and not at all when idle.
                engineRoot.localRotation = Quaternion.Euler(engineRotationNoise.Direction * engine.ThrottledPower);
            }
            else 
            {
                if(audio.isPlaying)
                {
                    audio.Stop();
                }
            }
        }
    }

}
