// Stand-in for the Unity engine: CharacterController, CollisionFlags and ControllerColliderHit (a box moved axis by axis). Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
        public float moveLength { get; internal set; }
    }

    public class CharacterController : Collider
    {
        private const float Tol = 0.01f;
        private static readonly List<Collider> obstacles = new List<Collider>();
        private static readonly List<ControllerColliderHit> hits = new List<ControllerColliderHit>();

        public Vector3 center = Vector3.zero;
        public float height = 2f;
        public float radius = 0.5f;
        public float stepOffset = 0.3f;

        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override void LocalBox(out Vector3 c, out Vector3 s)
        {
            c = center;
            // The capsule is treated as its bounding box, so its corners collide where Unity's
            // rounded capsule would slide past.
            s = new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!Usable)
            {
                return CollisionFlags.None;
            }
            obstacles.Clear();
            hits.Clear();
            Transform self = transform;
            foreach (Collider c in World.All<Collider>())
            {
                if (c.Usable && !c.isTrigger && !Physics.IsUnder(c.transform, self) && !Physics.Ignored(this, c))
                {
                    c.Refresh();
                    obstacles.Add(c);
                }
            }
            WorldBox(out Vector3 lo, out Vector3 hi);
            Vector3 start = self.position, moved = Vector3.zero;
            CollisionFlags flags = CollisionFlags.None;
            Vector3 direction = motion.normalized;
            // The motion is applied as three separate straight slides, first along y, then x, then
            // z. Unity sweeps the capsule along the whole motion at once.
            for (int k = 0; k < 3; k++)
            {
                int axis = k == 0 ? 1 : k == 1 ? 0 : 2;
                float d = motion[axis];
                if (d == 0f)
                {
                    continue;
                }
                float go = Sweep(axis, d, lo, hi, out Collider hit);
                if (hit != null && axis != 1 && stepOffset > 0f && (flags & CollisionFlags.Below) != 0)
                {
                    // Step up onto a ledge no higher than stepOffset when there is room above.
                    float rise = hit.max.y - lo.y;
                    if (rise > 0f && rise <= stepOffset && Sweep(1, rise + 0.001f, lo, hi, out Collider roof) > rise && roof == null)
                    {
                        Vector3 up = new Vector3(0f, rise + 0.001f, 0f);
                        float go2 = Sweep(axis, d, lo + up, hi + up, out Collider hit2);
                        if (go2 > go + 1e-4f)
                        {
                            lo += up;
                            hi += up;
                            moved += up;
                            go = go2;
                            hit = hit2;
                        }
                    }
                }
                float step = Math.Sign(d) * go;
                lo[axis] += step;
                hi[axis] += step;
                moved[axis] += step;
                if (hit != null)
                {
                    flags |= axis != 1 ? CollisionFlags.Sides : d < 0f ? CollisionFlags.Below : CollisionFlags.Above;
                    Vector3 normal = Vector3.zero;
                    normal[axis] = -Math.Sign(d);
                    Vector3 point = Vector3.Max(hit.min, Vector3.Min(hit.max, (lo + hi) * 0.5f));
                    point[axis] = d > 0f ? hi[axis] : lo[axis];
                    if (!hits.Exists(h => h.collider == hit))
                    {
                        hits.Add(new ControllerColliderHit
                        {
                            controller = this, collider = hit, point = point, normal = normal,
                            moveDirection = direction, moveLength = motion.magnitude
                        });
                    }
                }
            }
            self.position = start + moved;
            velocity = moved / Time.deltaTime;
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            foreach (ControllerColliderHit h in hits.ToArray())
            {
                gameObject.SendToScripts("OnControllerColliderHit", h);
            }
            return flags;
        }

        // How far the box can go along one axis (absolute), and the collider that stops it.
        private static float Sweep(int axis, float d, Vector3 lo, Vector3 hi, out Collider hit)
        {
            float best = float.MaxValue, want = Math.Abs(d);
            hit = null;
            foreach (Collider o in obstacles)
            {
                bool across = true;
                for (int j = 0; j < 3 && across; j++)
                {
                    across = j == axis || Math.Min(hi[j], o.max[j]) - Math.Max(lo[j], o.min[j]) > Tol;
                }
                if (!across)
                {
                    continue;
                }
                float t = d > 0f ? o.min[axis] - hi[axis] : lo[axis] - o.max[axis];
                if (t >= -Tol && t < best)
                {
                    best = t;
                    hit = o;
                }
            }
            if (best > want + 1e-4f)
            {
                hit = null;
            }
            return Math.Min(want, best);
        }
    }
}
