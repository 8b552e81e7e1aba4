// Stand-in for the Unity engine: Instantiate's deep copy of a hierarchy, with references into it remapped. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original switch
            {
                GameObject go => go,
                Component component => component.gameObject,
                _ => null
            };
            if (source == null)
            {
                var copy = (T)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateCopies(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            root.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                root.transform.rotation = rotation.Value;
            }
            World.Activate(root);
            return (T)map[original];
        }

        private static GameObject CreateCopies(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.AddComponentInternal(component.GetType(), false);
                }
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CreateCopies(child.gameObject, map);
                childCopy.transform.parent?.children.Remove(childCopy.transform);
                SetParentRaw(childCopy.transform, copy.transform);
            }
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            return copy;
        }

        private static void SetParentRaw(Transform child, Transform parent)
        {
            typeof(Transform).GetField("parentTransform", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(child, parent);
            parent.children.Add(child);
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                // Unlike Unity, which copies only public or SerializeField fields, this takes
                // every instance field not marked NonSerialized, private ones included, and skips
                // delegate-typed fields.
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                                    && f.DeclaringType != typeof(MonoBehaviour)));
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var field in Fields(from.GetType()))
            {
                field.SetValue(to, CloneValue(field.GetValue(from), map));
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object unityObject)
            {
                return map.TryGetValue(unityObject, out object mapped) ? mapped : value;
            }
            // The map keeps shared references shared, so a plain object reached twice is copied
            // once; Unity serializes such objects inline and gives each field its own copy.
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Delegate action)
            {
                // A listener wired to an object inside the copied hierarchy calls the copy.
                return Delegate.Combine(action.GetInvocationList().Select(d => d.Target is Object target && map.TryGetValue(target, out object mapped)
                    ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d).ToArray());
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            // Unity does not serialize dictionaries at all, while this stub deep-copies generic
            // ones, keys and values alike.
            if (value is IDictionary dictionary && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[CloneValue(entry.Key, map)] = CloneValue(entry.Value, map);
                }
                return copy;
            }
            if (type.IsSerializable && !(value is Delegate))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
