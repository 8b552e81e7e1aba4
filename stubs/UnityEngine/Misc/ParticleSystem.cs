// Stand-in for the Unity engine: ParticleSystem (it emits nothing; only the play state is kept). Not the engine.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;

        public bool isPlaying => playing;
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule();

        public void Play(bool withChildren = true) => playing = true;
        public void Stop(bool withChildren = true) => playing = false;

        public struct VelocityOverLifetimeModule
        {
        }
    }
}
