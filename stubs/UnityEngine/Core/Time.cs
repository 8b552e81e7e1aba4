// Stand-in for the Unity engine: Time, advanced by the host's fixed 0.02 s frames. Not the engine.
namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 0.02f;

        public static float deltaTime => Step;
        public static float fixedDeltaTime => Step;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; internal set; }
    }
}
