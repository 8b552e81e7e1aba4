// Stand-in for the Unity engine: the registry of live objects, the script messages and coroutines. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly Dictionary<Type, IList> byType = new Dictionary<Type, IList>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, float time)> pendingDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Register(Component component)
        {
            components.Add(component);
            byType.Clear();
        }

        internal static IEnumerable<T> All<T>()
        {
            if (!byType.TryGetValue(typeof(T), out IList list))
            {
                list = components.OfType<T>().ToList();
                byType[typeof(T)] = list;
            }
            return ((List<T>)list).Where(c => !(c as Object).isDestroyed);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo method))
            {
                return method;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (method != null)
                {
                    break;
                }
            }
            methods[(type, name)] = method;
            return method;
        }

        internal static object Send(MonoBehaviour behaviour, string message, object arg = null)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                // The exception becomes one printed line and the call gives null, whereas Unity
                // logs the exception with its stack trace.
                Host.Print($"{inner.GetType().Name}: {inner.Message} ({behaviour.GetType().Name}.{message})");
                return null;
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || behaviour.isDestroyed)
            {
                return;
            }
            behaviour.awoken = true;
            pendingStart.Add(behaviour);
            Send(behaviour, "Awake");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            var subtree = new List<MonoBehaviour>();
            CollectBehaviours(go, subtree);
            foreach (var behaviour in subtree)
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            var subtree = new List<MonoBehaviour>();
            CollectBehaviours(go, subtree);
            coroutines.RemoveAll(c => subtree.Contains(c.owner) && (c.done = true));
        }

        private static void CollectBehaviours(GameObject go, List<MonoBehaviour> into)
        {
            into.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (var child in go.transform.children.ToArray())
            {
                CollectBehaviours(child.gameObject, into);
            }
        }

        internal static void RunStarts()
        {
            foreach (var behaviour in pendingStart.ToArray())
            {
                if (behaviour.isDestroyed)
                {
                    pendingStart.Remove(behaviour);
                }
                else if (behaviour.isActiveAndEnabled)
                {
                    pendingStart.Remove(behaviour);
                    behaviour.started = true;
                    if (Send(behaviour, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(behaviour, routine);
                    }
                }
            }
        }

        internal static void Broadcast(string message)
        {
            // Behaviours get the message in the order they were registered, whereas Unity follows
            // its script execution order settings.
            foreach (var behaviour in All<MonoBehaviour>().ToArray())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled && FindMethod(behaviour.GetType(), message) != null)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(c => c.owner == owner && (c.done = true));

        private static void Step(Coroutine coroutine)
        {
            coroutine.lastStepFrame = Time.frameCount;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Print($"{e.GetType().Name}: {e.Message} ({coroutine.owner.GetType().Name} coroutine)");
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }
            object current = coroutine.routine.Current;
            coroutine.waitingFor = current is IEnumerator nested ? StartCoroutine(coroutine.owner, nested) : current;
            if (current is WaitForSeconds wait)
            {
                coroutine.resumeTime = Time.time + wait.seconds;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.done || coroutine.lastStepFrame == Time.frameCount)
                {
                    continue;
                }
                if (coroutine.owner.isDestroyed)
                {
                    StopCoroutine(coroutine);
                    continue;
                }
                // Any yielded value other than WaitForSeconds, a Coroutine or an IEnumerator
                // resumes on a later frame here. Unity instead resumes WaitForEndOfFrame late in
                // the same frame, and WaitForFixedUpdate after the next physics step.
                bool ready = coroutine.waitingFor switch
                {
                    WaitForSeconds => Time.time >= coroutine.resumeTime - 0.0001f,
                    Coroutine other => other.done,
                    _ => true
                };
                if (ready)
                {
                    Step(coroutine);
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if ((object)target != null)
            {
                pendingDestroy.Add((target, Time.time + delay));
            }
        }

        internal static void RunDestroys()
        {
            foreach (var entry in pendingDestroy.ToArray())
            {
                if (entry.time <= Time.time + 0.0001f)
                {
                    pendingDestroy.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if ((object)target == null || target.isDestroyed)
            {
                return;
            }
            if (target is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (var component in go.components.ToArray())
                {
                    DestroyComponent(component);
                }
                objects.Remove(go);
            }
            else if (target is Component component && !(target is Transform))
            {
                component.gameObject.components.Remove(component);
                DestroyComponent(component);
            }
            // A Transform skips the removal above and logs nothing, yet is still marked destroyed
            // here. Unity refuses to destroy a Transform and logs an error.
            target.isDestroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour { awoken: true } destroyed)
            {
                Send(destroyed, "OnDestroy");
            }
            component.isDestroyed = true;
            components.Remove(component);
            byType.Clear();
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour);
            }
        }

        internal static void Clear()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
            {
                Send(behaviour, "OnDestroy");
            }
            foreach (var go in objects)
            {
                go.isDestroyed = true;
            }
            foreach (var component in components)
            {
                component.isDestroyed = true;
            }
            objects.Clear();
            components.Clear();
            byType.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
        }
    }
}
