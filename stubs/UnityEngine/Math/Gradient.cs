// Stand-in for the Unity engine: Gradient (linear blend between keys, white by default). Not the engine.
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set => m_ColorKeys = (value ?? new GradientColorKey[0]).OrderBy(k => k.time).ToArray();
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set => m_AlphaKeys = (value ?? new GradientAlphaKey[0]).OrderBy(k => k.time).ToArray();
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>
        /// Keys are always blended linearly, as in Unity's default Blend mode. There is no other
        /// mode, and no limit of eight keys of each kind as in Unity.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                float f = Segment(m_ColorKeys.Select(k => k.time).ToArray(), time, out int i, out int j);
                c = Color.Lerp(m_ColorKeys[i].color, m_ColorKeys[j].color, f);
            }
            c.a = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                float f = Segment(m_AlphaKeys.Select(k => k.time).ToArray(), time, out int i, out int j);
                c.a = Mathf.Lerp(m_AlphaKeys[i].alpha, m_AlphaKeys[j].alpha, f);
            }
            return c;
        }

        // The keys i and j around t (the same key at either end) and how far t lies from i to j.
        private static float Segment(float[] times, float t, out int i, out int j)
        {
            i = 0;
            while (i < times.Length - 2 && times[i + 1] < t)
            {
                i++;
            }
            j = Math.Min(i + 1, times.Length - 1);
            return times[j] > times[i] ? Mathf.Clamp01((t - times[i]) / (times[j] - times[i])) : 0f;
        }
    }
}
