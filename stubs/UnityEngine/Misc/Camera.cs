// Stand-in for the Unity engine: Camera (a perspective projection on a 1920 x 1080 screen; it renders nothing). Not the engine.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Unity picks an enabled camera tagged MainCamera, but this stub ignores tags.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in World.All<Camera>())
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float TanHalfFov => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>
        /// The ray starts at the camera position here, not on the near clip plane as in Unity.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float t = TanHalfFov;
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            var local = new Vector3(nx * t * aspect, ny * t, 1f);
            return new Ray(transform.position, (transform.rotation * local).normalized);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = local.z;
            float d = Math.Abs(depth) < 1e-6f ? 1e-6f : depth;
            float t = TanHalfFov;
            float nx = local.x / (d * t * aspect);
            float ny = local.y / (d * t);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, depth);
        }
    }
}
