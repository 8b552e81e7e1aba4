// Stand-in for the Unity engine: Physics (gravity, ray and sphere casts, the physics step with contacts, springs and triggers, the layer collision matrix). Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        private const float Skin = 0.01f;
        private const float Overlap = 1e-5f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        private static readonly List<Collider> colliders = new List<Collider>();
        private static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> touchingNow = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> insideNow = new HashSet<(Collider, Collider)>();
        // The layer collision matrix: bit j of ignoredLayers[i] set when layers i and j do not meet.
        private static readonly uint[] ignoredLayers = new uint[32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1] = ignore ? ignoredLayers[layer1] | 1u << layer2 : ignoredLayers[layer1] & ~(1u << layer2);
            ignoredLayers[layer2] = ignore ? ignoredLayers[layer2] | 1u << layer1 : ignoredLayers[layer2] & ~(1u << layer1);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (ignoredLayers[layer1] & 1u << layer2) != 0;

        /// <summary>
        /// Only the layer matrix is consulted; Unity's Physics.IgnoreCollision, which excludes
        /// single pairs of colliders, has no counterpart in this stub.
        /// </summary>
        internal static bool Ignored(Collider a, Collider b) => GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, 0f, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(ray.origin, ray.direction, 0f, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(ray.origin, ray.direction, 0f, out _, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
            => Cast(ray.origin, ray.direction, radius, out hitInfo, maxDistance, layerMask);

        // Slab test against every box (widened by the radius); the nearest entry wins.
        private static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float length = direction.magnitude;
            if (length < 1e-9f)
            {
                return false;
            }
            Vector3 dir = direction / length;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in World.All<Collider>())
            {
                // Triggers are always skipped and no QueryTriggerInteraction argument exists;
                // Unity's casts hit triggers by default unless told to ignore them.
                if (c.isTrigger || !c.Usable || ((1 << c.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                // Each collider is cast against as its world box, so spheres, capsules and meshes
                // answer as boxes with axis-aligned normals, whereas Unity casts against each
                // collider's actual shape.
                c.WorldBox(out Vector3 lo, out Vector3 hi);
                Vector3 r = Vector3.one * radius;
                lo -= r;
                hi += r;
                if (origin.x > lo.x && origin.x < hi.x && origin.y > lo.y && origin.y < hi.y && origin.z > lo.z && origin.z < hi.z)
                {
                    continue;
                }
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float o = origin[i], d = dir[i];
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo[i] || o > hi[i])
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                    if (t1 > t2)
                    {
                        (t1, t2) = (t2, t1);
                    }
                    if (t1 > enter)
                    {
                        enter = t1;
                        axis = i;
                    }
                    exit = Math.Min(exit, t2);
                }
                if (axis < 0 || enter > exit || enter < 0f || enter > best || (found && enter == best))
                {
                    continue;
                }
                Vector3 normal = Vector3.zero;
                normal[axis] = -Math.Sign(dir[axis]);
                best = enter;
                found = true;
                hitInfo = new RaycastHit { point = origin + dir * enter - normal * radius, normal = normal, distance = enter, collider = c };
            }
            return found;
        }

        internal static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
            {
                if (t == root)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void ResetState()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            colliders.Clear();
            bodies.Clear();
            touching.Clear();
            touchingNow.Clear();
            inside.Clear();
            insideNow.Clear();
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            colliders.Clear();
            foreach (Collider c in World.All<Collider>())
            {
                if (c.Usable)
                {
                    c.Refresh();
                    colliders.Add(c);
                }
            }
            bodies.Clear();
            foreach (Rigidbody b in World.All<Rigidbody>())
            {
                if (b.gameObject.activeInHierarchy)
                {
                    bodies.Add(b);
                }
            }
            foreach (SpringJoint joint in World.All<SpringJoint>())
            {
                if (joint.gameObject.activeInHierarchy)
                {
                    joint.Apply();
                }
            }
            foreach (Rigidbody b in bodies)
            {
                if (b.isKinematic && !b.isDestroyed)
                {
                    b.Integrate(dt);
                    Follow(b);
                }
            }
            foreach (Rigidbody b in bodies)
            {
                if (!b.isKinematic && !b.isDestroyed)
                {
                    Vector3 moved = b.Integrate(dt);
                    Follow(b);
                    Contacts(b, moved);
                }
            }
            (touching, touchingNow) = (touchingNow, touching);
            touchingNow.Clear();
            Triggers();
        }

        private static void Follow(Rigidbody b)
        {
            foreach (Collider c in colliders)
            {
                if (ReferenceEquals(c.body, b))
                {
                    c.WorldBox(out c.min, out c.max);
                }
            }
        }

        private static void Shift(Rigidbody b, Vector3 by)
        {
            foreach (Collider c in colliders)
            {
                if (ReferenceEquals(c.body, b))
                {
                    c.min += by;
                    c.max += by;
                }
            }
        }

        private static void Contacts(Rigidbody b, Vector3 moved)
        {
            foreach (Collider c in colliders)
            {
                if (!ReferenceEquals(c.body, b) || c.isTrigger)
                {
                    continue;
                }
                foreach (Collider o in colliders)
                {
                    if (c.max.x < o.min.x - Skin || o.max.x < c.min.x - Skin || c.max.y < o.min.y - Skin || o.max.y < c.min.y - Skin
                        || c.max.z < o.min.z - Skin || o.max.z < c.min.z - Skin || o.isTrigger || ReferenceEquals(o.body, b)
                        || ReferenceEquals(o, c) || Related(b, o) || Ignored(c, o))
                    {
                        continue;
                    }
                    Vector3 depth = Vector3.Min(c.max, o.max) - Vector3.Max(c.min, o.min);
                    if (depth.x <= Overlap || depth.y <= Overlap || depth.z <= Overlap)
                    {
                        if (touching.Contains((c, o)))
                        {
                            touchingNow.Add((c, o));
                            touchingNow.Add((o, c));
                        }
                        continue;
                    }
                    Resolve(b, c, o, depth, moved);
                }
            }
        }

        private static bool Related(Rigidbody b, Collider o)
        {
            return o.body != null && (IsUnder(o.body.transform, b.transform) || IsUnder(b.transform, o.body.transform));
        }

        // Pushes the body out of o along the shallowest axis (preferring an axis it was clear on before
        // this step), removes its velocity into the face and sends OnCollisionEnter on a new contact.
        private static void Resolve(Rigidbody b, Collider c, Collider o, Vector3 depth, Vector3 moved)
        {
            int axis = -1;
            for (int pass = 0; pass < 2 && axis < 0; pass++)
            {
                for (int i = 0; i < 3; i++)
                {
                    bool wasClear = depth[i] - Math.Abs(moved[i]) <= Overlap;
                    if ((pass == 1 || wasClear) && (axis < 0 || depth[i] < depth[axis]))
                    {
                        axis = i;
                    }
                }
            }
            bool clearBefore = depth[axis] - Math.Abs(moved[axis]) <= Overlap && moved[axis] != 0f;
            float side = clearBefore ? -Math.Sign(moved[axis]) : c.min[axis] + c.max[axis] >= o.min[axis] + o.max[axis] ? 1f : -1f;
            Vector3 normal = Vector3.zero;
            normal[axis] = side;
            Vector3 point = (Vector3.Max(c.min, o.min) + Vector3.Min(c.max, o.max)) * 0.5f;
            point[axis] = side > 0f ? o.max[axis] : o.min[axis];
            Vector3 push = normal * depth[axis];
            b.transform.position += push;
            Shift(b, push);

            Rigidbody ob = o.body;
            bool dynamic = ob != null && !ob.isKinematic;
            Vector3 vb = ob != null ? ob.velocity : Vector3.zero;
            Vector3 relative = b.velocity - vb;
            float approach = Vector3.Dot(relative, normal);
            Vector3 impulse = Vector3.zero;
            // Only the approach speed along the normal is cancelled, with no tangential force or
            // spin, so bodies slide without friction; Unity's default physics material applies
            // friction.
            if (approach < 0f)
            {
                float reduced = dynamic ? b.mass * ob.mass / (b.mass + ob.mass) : b.mass;
                impulse = normal * (-approach * reduced);
                b.velocity += impulse / b.mass;
                if (dynamic)
                {
                    ob.velocity -= impulse / ob.mass;
                }
            }
            // Only OnCollisionEnter is ever sent; Unity also sends OnCollisionStay while a contact
            // lasts and OnCollisionExit when it ends, and this stub sends neither.
            if (!touching.Contains((c, o)) && !touchingNow.Contains((c, o)))
            {
                Send(c, b, "OnCollisionEnter", new Collision
                {
                    impulse = impulse, relativeVelocity = -relative, collider = o, rigidbody = ob,
                    contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = c, otherCollider = o } }
                });
                Send(o, ob, "OnCollisionEnter", new Collision
                {
                    impulse = -impulse, relativeVelocity = relative, collider = c, rigidbody = b,
                    contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = o, otherCollider = c } }
                });
            }
            touchingNow.Add((c, o));
            touchingNow.Add((o, c));
        }

        private static void Triggers()
        {
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider t = colliders[i];
                if (!t.isTrigger || !t.Usable)
                {
                    continue;
                }
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider o = colliders[j];
                    if (t.max.x <= o.min.x || o.max.x <= t.min.x || t.max.y <= o.min.y || o.max.y <= t.min.y
                        || t.max.z <= o.min.z || o.max.z <= t.min.z || j == i || (o.isTrigger && j < i)
                        || ((object)t.body != null && ReferenceEquals(t.body, o.body)) || !o.Usable || !(Moves(t) || Moves(o)) || Ignored(t, o))
                    {
                        continue;
                    }
                    insideNow.Add((t, o));
                    string message = inside.Contains((t, o)) ? "OnTriggerStay" : "OnTriggerEnter";
                    Send(t, t.body, message, o);
                    Send(o, o.body, message, t);
                }
            }
            // As in Unity, a collider deactivated, disabled or destroyed inside a trigger sends no exit.
            foreach ((Collider t, Collider o) in inside)
            {
                if (!insideNow.Contains((t, o)) && t.Usable && o.Usable)
                {
                    Send(t, t.body, "OnTriggerExit", o);
                    Send(o, o.body, "OnTriggerExit", t);
                }
            }
            (inside, insideNow) = (insideNow, inside);
            insideNow.Clear();
        }

        private static bool Moves(Collider c)
        {
            if ((object)c.body != null)
            {
                return true;
            }
            CharacterController cc = c as CharacterController ?? c.gameObject.GetComponent<CharacterController>();
            return cc != null && cc.enabled;
        }

        // To the collider's object and, when different, to its body's object (skipping dead or inactive ones).
        private static void Send(Collider c, Rigidbody body, string message, object arg)
        {
            if (c.isDestroyed)
            {
                return;
            }
            GameObject go = c.gameObject;
            if (go != null && go.activeInHierarchy)
            {
                go.SendToScripts(message, arg);
            }
            if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendToScripts(message, arg);
            }
        }
    }
}
