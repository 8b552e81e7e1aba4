/*
 * Plays a random step sound each time StepSoundDelay elapses, alternating the sound position
 * between the two sides of the foot transform. The owner must call Init and then Update every
 * frame.
 */
using UnityEngine;

[System.Serializable]
public class FootSteps
{
    public float StepSoundDelay = 0.5f;

    [SerializeField] private AudioClip[] defaultStepSounds;
    [SerializeField] private Transform footTransform;
    [SerializeField] private float footSideOffset  = 0.25f;

    private float nextStepTime;

    public void Init()
    {
        nextStepTime = 0;
    }

    public void Update()
    {
        // After Init, nextStepTime is 0, so the first Update plays a step at once.
        if (Time.timeSinceLevelLoad > nextStepTime)
        {
            nextStepTime = Time.timeSinceLevelLoad + StepSoundDelay;

            Vector3 offset = footTransform.right * footSideOffset;
            // Flipping the sign alternates the sides: 0.25, then -0.25, then 0.25.
            footSideOffset *= -1;

            SoundManager.PlayEffect(defaultStepSounds.GetRandomNoRepeat(), footTransform.position + offset, 1);
        }
    }
}
