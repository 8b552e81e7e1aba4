// Stand-in for the Unity engine: textures, materials and render settings. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        /// <summary>
        /// Only the size is kept here, while Unity also allocates the texture's pixel storage.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Dictionary<string, Color> colors { get; } = new Dictionary<string, Color>();
        public Dictionary<string, float> floats { get; } = new Dictionary<string, float>();
        private readonly SortedSet<string> keywords = new SortedSet<string>(StringComparer.Ordinal);

        public Material()
        {
            name = "Material";
            colors["_Color"] = Color.white;
        }

        public Material(string name)
        {
            this.name = name;
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            keywords = new SortedSet<string>(source.keywords, StringComparer.Ordinal);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public string[] shaderKeywords
        {
            get => new List<string>(keywords).ToArray();
            set
            {
                keywords.Clear();
                foreach (var k in value ?? Array.Empty<string>())
                {
                    keywords.Add(k);
                }
            }
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default(Color);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }

        internal static void ResetState()
        {
            skybox = null;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// These do nothing here, while Unity draws the shapes in the Scene view during gizmo
        /// drawing.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
