// Stand-in for the Unity engine: Rigidbody and ForceMode (semi-implicit Euler, inertia = mass on every axis). Not the engine.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        /// <summary>
        /// Defaults to the transform's origin, whereas Unity computes the centre of mass from the
        /// attached colliders until it is set.
        /// </summary>
        public Vector3 centerOfMass { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;

        // Accelerations gathered since the last step, and MovePosition/MoveRotation targets.
        [NonSerialized] private Vector3 linearAcc, angularAcc;
        [NonSerialized] private bool hasTargetPosition, hasTargetRotation;
        [NonSerialized] private Vector3 targetPosition;
        [NonSerialized] private Quaternion targetRotation;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force: linearAcc += force / mass; break;
                case ForceMode.Acceleration: linearAcc += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);

        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeForce(new Vector3(x, y, z), mode);

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                // Unity divides torque by an inertia tensor computed from the colliders, so the
                // same torque spins bodies differently there.
                case ForceMode.Force: angularAcc += torque / mass; break;
                case ForceMode.Acceleration: angularAcc += torque; break;
                case ForceMode.Impulse: angularVelocity += torque / mass; break;
                default: angularVelocity += torque; break;
            }
        }

        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);

        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddRelativeTorque(new Vector3(x, y, z), mode);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public void MovePosition(Vector3 position)
        {
            targetPosition = position;
            hasTargetPosition = true;
        }

        public void MoveRotation(Quaternion rot)
        {
            targetRotation = rot;
            hasTargetRotation = true;
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);

        public Vector3 ClosestPointOnBounds(Vector3 point)
        {
            bool any = false;
            Vector3 lo = Vector3.zero, hi = Vector3.zero;
            foreach (Collider c in World.All<Collider>())
            {
                if (c.Usable && c.attachedRigidbody == this)
                {
                    c.WorldBox(out Vector3 a, out Vector3 b);
                    lo = any ? Vector3.Min(lo, a) : a;
                    hi = any ? Vector3.Max(hi, b) : b;
                    any = true;
                }
            }
            return any ? Vector3.Max(lo, Vector3.Min(hi, point)) : position;
        }

        // One physics step for this body; returns how far its transform moved.
        internal Vector3 Integrate(float dt)
        {
            Transform t = transform;
            Vector3 p = t.position, start = p;
            Quaternion r = t.rotation;
            if (!isKinematic)
            {
                Vector3 v = velocity + (linearAcc + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
                Vector3 w = angularVelocity + angularAcc * dt;
                v *= 1f / (1f + drag * dt);
                w *= 1f / (1f + angularDrag * dt);
                if (w.magnitude > maxAngularVelocity)
                {
                    w = w.normalized * maxAngularVelocity;
                }
                velocity = v;
                angularVelocity = w;
                float speed = w.magnitude;
                if (speed > 1e-7f)
                {
                    Quaternion dq = Quaternion.AngleAxis(speed * dt * (180f / MathF.PI), w / speed);
                    Vector3 com = t.TransformPoint(centerOfMass);
                    p = com + dq * (p - com);
                    r = Quaternion.Normalize(dq * r);
                }
                p += v * dt;
            }
            if (hasTargetPosition)
            {
                p = targetPosition;
            }
            if (hasTargetRotation)
            {
                r = targetRotation;
            }
            if (!isKinematic || hasTargetPosition || hasTargetRotation)
            {
                t.rotation = r;
                t.position = p;
            }
            linearAcc = angularAcc = Vector3.zero;
            hasTargetPosition = hasTargetRotation = false;
            return p - start;
        }
    }
}
