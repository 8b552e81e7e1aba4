// Stand-in for the Unity engine: ParticleSystem (it emits nothing; play state and velocity module are kept). Not the engine.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;
        private bool velocityEnabled;
        private MinMaxCurve velocityX, velocityY, velocityZ;

        public bool isPlaying => playing;
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        public void Play(bool withChildren = true) => playing = true;
        public void Stop(bool withChildren = true) => playing = false;

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);

            public override string ToString() => constant.ToString("0.###", CultureInfo.InvariantCulture);
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal VelocityOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get => system.velocityEnabled;
                set => system.velocityEnabled = value;
            }

            public MinMaxCurve x
            {
                get => system.velocityX;
                set => system.velocityX = value;
            }

            public MinMaxCurve y
            {
                get => system.velocityY;
                set => system.velocityY = value;
            }

            public MinMaxCurve z
            {
                get => system.velocityZ;
                set => system.velocityZ = value;
            }

            public override string ToString() => system == null ? "(none)"
                : "(" + system.velocityX + ", " + system.velocityY + ", " + system.velocityZ + ")" + (system.velocityEnabled ? "" : " disabled");
        }
    }
}
