// Stand-in for the Unity engine: Joint and SpringJoint (a spring that pulls once stretched past maxDistance). Not the engine.
using System;

namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public bool enableCollision;
        [NonSerialized] internal bool configured;
    }

    public class SpringJoint : Joint
    {
        public float spring = 10f;
        public float damper = 0.2f;
        public float minDistance;
        public float maxDistance;

        internal void Apply()
        {
            Rigidbody body = gameObject.GetComponent<Rigidbody>();
            if (body == null)
            {
                return;
            }
            Rigidbody other = connectedBody != null && connectedBody.gameObject.activeInHierarchy ? connectedBody : null;
            Vector3 a = body.transform.TransformPoint(anchor);
            if (autoConfigureConnectedAnchor && !configured)
            {
                connectedAnchor = other != null ? other.transform.InverseTransformPoint(a) : a;
            }
            configured = true;
            Vector3 b = other != null ? other.transform.TransformPoint(connectedAnchor) : connectedAnchor;
            Vector3 d = b - a;
            float distance = d.magnitude;
            // minDistance is never read, so nothing pushes the anchors apart when they come closer
            // than it, whereas Unity's SpringJoint keeps their distance between minDistance and
            // maxDistance.
            if (distance <= maxDistance || distance < 1e-6f)
            {
                return;
            }
            Vector3 n = d / distance;
            Vector3 relative = body.GetPointVelocity(a) - (other != null ? other.GetPointVelocity(b) : Vector3.zero);
            Vector3 force = n * (spring * (distance - maxDistance) - damper * Vector3.Dot(relative, n));
            body.AddForceAtPosition(force, a);
            if (other != null)
            {
                other.AddForceAtPosition(-force, b);
            }
        }
    }
}
