// Stand-in for the Unity engine: Collider, BoxCollider, CapsuleCollider and PhysicMaterial (boxes along the world axes). Not the engine.
using System;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }

    public class Collider : Component
    {
        [SerializeField] private bool enabledState = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        // Per-step cache, filled by Refresh: world box and the body it moves with.
        [NonSerialized] internal Vector3 min, max;
        [NonSerialized] internal Rigidbody body;

        public bool enabled
        {
            get => enabledState;
            set => enabledState = value;
        }

        public PhysicMaterial material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parent)
                {
                    foreach (Component c in t.gameObject.components)
                    {
                        if (c is Rigidbody rb && !rb.isDestroyed)
                        {
                            return rb;
                        }
                    }
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                WorldBox(out Vector3 lo, out Vector3 hi);
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            WorldBox(out Vector3 lo, out Vector3 hi);
            return Vector3.Max(lo, Vector3.Min(hi, position));
        }

        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        /// <summary>
        /// Rotations move the centre but never turn the box, so the result stays aligned with the
        /// world axes and keeps its unrotated extents. Unity's collider rotates with its transform.
        /// </summary>
        internal void WorldBox(out Vector3 lo, out Vector3 hi)
        {
            LocalBox(out Vector3 c, out Vector3 s);
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                Vector3 scale = t.localScale;
                c = t.localPosition + t.localRotation * new Vector3(c.x * scale.x, c.y * scale.y, c.z * scale.z);
                s = new Vector3(s.x * scale.x, s.y * scale.y, s.z * scale.z);
            }
            Vector3 wc = c;
            Vector3 e = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            lo = wc - e;
            hi = wc + e;
        }

        internal bool Usable => !isDestroyed && enabledState && gameObject.activeInHierarchy;

        internal void Refresh()
        {
            WorldBox(out min, out max);
            Rigidbody rb = attachedRigidbody;
            body = rb != null && rb.gameObject.activeInHierarchy ? rb : null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = size;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        /// <summary>
        /// The capsule becomes its axis-aligned bounding box, so its rounded ends act as square
        /// corners, unlike in Unity.
        /// </summary>
        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            s = Vector3.one * (2f * radius);
            s[direction] = Math.Max(height, 2f * radius);
        }
    }
}
