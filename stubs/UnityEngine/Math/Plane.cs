// Stand-in for the Unity engine: Plane. Not the engine.
namespace UnityEngine
{
    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) => this = new Plane(inNormal, inPoint);

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;

        // False for a ray parallel to the plane (enter 0) or one that meets it behind its origin (enter negative).
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = Mathf.Approximately(along, 0f) ? 0f : -GetDistanceToPoint(ray.origin) / along;
            return enter > 0f;
        }
    }
}
