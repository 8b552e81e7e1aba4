// Stand-in for the Unity engine: AudioClip and AudioSource (a sound that starts prints "[sound] <clip name>"). Not the engine.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                length = frequency > 0 ? (float)lengthSamples / frequency : 0f,
            };
        }

        internal static void Sound(AudioClip clip)
        {
            if (clip != null)
            {
                Host.Print("[sound] " + clip.name);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool playing;
        [NonSerialized] private float startTime;
        private float m_Volume = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;

        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                if (loop)
                {
                    return true;
                }
                float length = clip.length > 0f ? clip.length : 1f;
                if (pitch != 0f)
                {
                    length /= Mathf.Abs(pitch);
                }
                return Time.time - startTime < length;
            }
        }

        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            playing = true;
            startTime = Time.time;
            AudioClip.Sound(clip);
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// Position and volume are ignored, and only the clip name is printed. Unity instead
        /// creates a temporary game object with an AudioSource at the position and destroys it once
        /// the clip ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            AudioClip.Sound(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            AudioClip.Sound(clip);
        }
    }
}
