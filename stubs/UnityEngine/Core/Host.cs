// Stand-in for the Unity engine: the part only the host (play/ and the tests) uses — input state, frames, lookup. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Log = new List<string>();
        private static GameObject pressedObject;

        public static bool QuitRequested { get; internal set; }

        public static void Print(string line)
        {
            Log.Add(line);
            Output?.Invoke(line);
        }

        public static void Reset()
        {
            World.Clear();
            Physics.ResetState();
            RenderSettings.ResetState();
            Input.Clear();
            Random.InitState(0);
            Time.time = 0;
            Time.frameCount = 0;
            QuitRequested = false;
            pressedObject = null;
            Log.Clear();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.Step;
            World.RunStarts();
            SendPointerEvents();
            // Exactly one FixedUpdate runs per frame here, whereas Unity may run zero or several
            // between Updates.
            World.Broadcast("FixedUpdate");
            Physics.Step();
            World.RunStarts();
            World.Broadcast("Update");
            World.RunCoroutines();
            World.Broadcast("LateUpdate");
            World.RunDestroys();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.Step);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static GameObject Find(string name) => World.objects.FirstOrDefault(o => o.name == name);

        public static IEnumerable<GameObject> Objects => World.objects.ToArray();

        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
        public static void SetButton(string name, bool down) => Input.Set(name, down);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetMouseButton(int button, bool down) => Input.Set(button, down);

        public static Vector3 MousePosition
        {
            get => Input.mousePosition;
            set => Input.mousePosition = value;
        }

        private static void SendPointerEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Camera camera = Camera.main;
                pressedObject = null;
                // Any collider under the cursor receives the press, and the event's EventSystem is
                // null; Unity needs an EventSystem and a PhysicsRaycaster on the camera for this.
                if (camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                {
                    pressedObject = hit.collider.gameObject;
                    Handler<IPointerDownHandler>(pressedObject)?.OnPointerDown(new PointerEventData(null));
                }
            }
            if (Input.GetMouseButtonUp(0) && pressedObject)
            {
                Handler<IPointerUpHandler>(pressedObject)?.OnPointerUp(new PointerEventData(null));
                pressedObject = null;
            }
        }

        private static T Handler<T>(GameObject target) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T handler = t.gameObject.GetComponent<T>();
                if (handler != null)
                {
                    return handler;
                }
            }
            return null;
        }
    }
}
