// Stand-in for the Unity engine: Random (seeded, repeatable). Not the engine.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random(0);

        public static void InitState(int seed) => rng = new System.Random(seed);

        /// <summary>
        /// This draws from [0, 1), so it never gives 1, unlike Unity's value, which includes 1. A
        /// seed here also yields other numbers than Unity's.
        /// </summary>
        public static float value => (float)rng.NextDouble();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive) => minInclusive < maxExclusive
            ? rng.Next(minInclusive, maxExclusive)
            : minInclusive - rng.Next(minInclusive - maxExclusive);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), r = Mathf.Sqrt(1f - z * z), a = Range(0f, 2f * Mathf.PI);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(value);

        // Uniform over all rotations (Shoemake's method).
        public static Quaternion rotation
        {
            get
            {
                float u = value, a = Mathf.Sqrt(1f - u), b = Mathf.Sqrt(u), t1 = Range(0f, 2f * Mathf.PI), t2 = Range(0f, 2f * Mathf.PI);
                return new Quaternion(a * Mathf.Sin(t1), a * Mathf.Cos(t1), b * Mathf.Sin(t2), b * Mathf.Cos(t2));
            }
        }
    }
}
