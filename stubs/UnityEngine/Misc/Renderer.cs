// Stand-in for the Unity engine: Renderer, MeshRenderer and LineRenderer (they draw nothing). Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[1];
        [NonSerialized] private HashSet<Material> owned = new HashSet<Material>(ReferenceEqualityComparer.Instance);

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get => m_Materials.Length > 0 ? Own(0) : null;
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Own(i);
                }
                return (Material[])m_Materials.Clone();
            }
            set => sharedMaterials = value;
        }

        /// <summary>
        /// Here the bounds are a box at the transform position, sized by the absolute lossy scale,
        /// while Unity uses the mesh's world bounds.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        private Material Own(int i)
        {
            var m = m_Materials[i];
            if (m is null || owned.Contains(m))
            {
                return m;
            }
            var copy = new Material(m);
            copy.name = m.name + " (Instance)";
            owned.Add(copy);
            m_Materials[i] = copy;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[2];

        public Vector3[] positions => (Vector3[])m_Positions.Clone();

        /// <summary>
        /// The line is fixed at two points here, with nothing like Unity's positionCount to change
        /// the count.
        /// </summary>
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }
}
