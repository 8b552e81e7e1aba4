/*
 * Plays a clip once at a world position through AudioSource.PlayClipAtPoint; volume defaults to 1.
 */
using UnityEngine;

public static class SoundManager
{
    public static void PlayEffect(AudioClip clip, Vector3 position, float volume = 1)
    {
        AudioSource.PlayClipAtPoint(clip, position, volume);
    }
}
