/*
 * Builds scene content in code the way the editor's hierarchy and inspector would. Root resets the
 * record of added components and the layer collisions, then makes an inactive root with an
 * inactive Prefabs holder. Callers add objects and components beneath it, and Activate fills the
 * unset serialized fields of every component added since Root before switching the root on. Set
 * assigns fields by name through reflection and converts values to each field's type, so private
 * and backing fields can be wired. The remaining helpers combine Go, Add and Box into common
 * shapes such as blocks, triggers, indicators and buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
    // Scene-building helpers: what the Unity editor would do by hand (objects, inspector fields, wiring).
    public static class Kit
    {
        /// <summary>
        /// Binding flags that reach private as well as public instance members.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Layer numbers used by Layers and by callers that set go.layer.
        /// </summary>
        public const int PlayerLayer = 8, TriggerLayer = 9, IgnorePlayerLayer = 10;
        /// <summary>
        /// Every component passed through Add since the last Root, in order, for Activate to visit.
        /// Objects from New, Make and Asset are not recorded.
        /// </summary>
        static readonly List<object> made = new List<object>();
        /// <summary>
        /// Set by Root; templates built under it stay inactive in the hierarchy.
        /// </summary>
        public static Transform Prefabs;

        public static GameObject Root(string name)
        {
            // Clearing here makes a second Root start fresh, so Activate touches only the current
            // build's components.
            made.Clear();
            Layers();
            var root = new GameObject(name);
            // The root stays inactive until Activate switches it on after all fields are set.
            root.SetActive(false);
            Prefabs = Go("Prefabs", root.transform).transform;
            // The holder is switched off itself, so it stays inactive after the root is activated;
            // CommandReader.IsPrefab relies on this.
            Prefabs.gameObject.SetActive(false);
            return root;
        }

        // The project's layer collision matrix: the trigger layer meets only the player, the ignore-player layer never does.
        static void Layers()
        {
            // IgnoreLayerCollision(a, b, false) re-enables contacts, so the loop turns the
            // trigger/player pair on and every other pair with the trigger layer off.
            for (int layer = 0; layer < 32; layer++)
            {
                Physics.IgnoreLayerCollision(TriggerLayer, layer, layer != PlayerLayer);
            }
            Physics.IgnoreLayerCollision(IgnorePlayerLayer, PlayerLayer);
        }

        // Fills serialized fields left null as Unity's serializer would, then wakes the scene.
        public static GameObject Activate(GameObject root)
        {
            // At depth 2, nulls are filled on the component, in classes created for it and one
            // level further; classes created at that last level keep their own defaults.
            foreach (var c in made)
            {
                Defaults(c, 2);
            }
            root.SetActive(true);
            return root;
        }

        public static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            // worldPositionStays false keeps local coordinates, so x, y and z are relative to the
            // parent.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static GameObject Go(string name, Transform parent, Vector3 p) => Go(name, parent, p.x, p.y, p.z);

        public static T Add<T>(GameObject go, params object[] pairs) where T : Component
        {
            // An existing component is reused only when its exact type is T; a subclass of T
            // already present does not count, so a new T is added beside it.
            var c = go.GetComponent<T>();
            if (c == null || c.GetType() != typeof(T))
            {
                c = go.AddComponent<T>();
            }
            // Recorded even when reused, so a component can be listed twice; the second Defaults
            // pass finds nothing null and changes nothing.
            made.Add(c);
            return Set(c, pairs);
        }

        public static T New<T>(params object[] pairs) where T : new() => Set(new T(), pairs);

        /// <summary>
        /// nonPublic true allows types whose only parameterless constructor is private, such as
        /// nested types reached by reflection.
        /// </summary>
        public static object Make(Type type, params object[] pairs) => Set(Activator.CreateInstance(type, true), pairs);

        public static T Asset<T>(string name, params object[] pairs) where T : ScriptableObject
        {
            var a = ScriptableObject.CreateInstance<T>();
            a.name = name;
            return Set(a, pairs);
        }

        /// <summary>
        /// Searches each class from the most derived upward, because DeclaredOnly with private
        /// fields does not see base members. At each level a plain field wins over the backing
        /// field C# gives an auto-property, named &lt;Name&gt;k__BackingField.
        /// </summary>
        static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, All | BindingFlags.DeclaredOnly) ?? t.GetField($"<{name}>k__BackingField", All | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null both for a missing field and for a field that holds null.
        /// </summary>
        public static object Get(object target, string name) => Field(target.GetType(), name)?.GetValue(target);

        // Sets fields (or the backing field of a [field: SerializeField] property, or a public property) by name.
        public static T Set<T>(T target, params object[] pairs)
        {
            // Pairs alternate name and value: ("mass", 100f, "drag", 0.5f) sets two fields. An odd
            // count makes the last pairs[i + 1] throw, and a non-string name fails the cast.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                string name = (string)pairs[i];
                var f = Field(target.GetType(), name);
                if (f != null)
                {
                    f.SetValue(target, Convert(pairs[i + 1], f.FieldType));
                    continue;
                }
                // Otherwise a public property of that name is used; when neither exists, an
                // ArgumentException naming the type is thrown.
                var p = target.GetType().GetProperty(name) ?? throw new ArgumentException($"{target.GetType().Name} has no field {name}");
                p.SetValue(target, Convert(pairs[i + 1], p.PropertyType));
            }
            return target;
        }

        static object Convert(object v, Type type)
        {
            // Null and values already of the target type pass through unchanged.
            if (v == null || type.IsInstanceOfType(v))
            {
                return v;
            }
            if (type == typeof(LayerMask))
            {
                // Unboxes as int, so a mask must be passed as an int value.
                return (LayerMask)(int)v;
            }
            // Any non-string sequence is rebuilt element by element into the target collection
            // type, so an int[] can fill a List<float> field.
            if (v is IEnumerable items && !(v is string))
            {
                // For a non-array type, the first generic argument is taken as the element:
                // List<int> gives int.
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in items)
                {
                    list.Add(Convert(item, element));
                }
                if (!type.IsArray)
                {
                    // A non-array target receives a List of the element type, so its field type
                    // must accept one.
                    return list;
                }
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            // Any other value goes through Convert.ChangeType, so int 3 for a float field becomes
            // 3f; values that are not IConvertible throw.
            return System.Convert.ChangeType(v, type);
        }

        /// <summary>
        /// Gives null serialized fields the values Unity's serializer would create, and recurses
        /// into the class instances it creates while depth lasts.
        /// </summary>
        static void Defaults(object target, int depth)
        {
            // Stops at the first type from Unity's core assembly or at object, so only the game's
            // own class levels are filled.
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Component).Assembly && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    // Fields already set, delegates and Unity object references are skipped; the
                    // last stay null, as an unassigned inspector slot does. Non-nullable value
                    // types never box to null and are skipped too.
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(target) != null || typeof(Delegate).IsAssignableFrom(f.FieldType)
                        || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    // A string becomes empty, an array becomes empty with its element type, and a
                    // concrete [Serializable] class with a parameterless constructor becomes a new
                    // instance; anything else is left null.
                    object value = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                        : ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute)) && ft.GetConstructor(All, Type.EmptyTypes) != null ? Activator.CreateInstance(ft, true) : null;
                    if (value != null)
                    {
                        f.SetValue(target, value);
                        // Only new class instances are descended into, with one less depth.
                        if (depth > 0 && !ft.IsArray && ft != typeof(string))
                        {
                            Defaults(value, depth - 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the event field by name, creates a UnityEvent when it is null, adds the listener
        /// and writes the event back so a new event is kept. The field must exist and hold a
        /// no-argument UnityEvent; otherwise this throws.
        /// </summary>
        public static void On(Component target, string unityEvent, UnityAction action)
        {
            var f = Field(target.GetType(), unityEvent);
            var e = (UnityEvent)f.GetValue(target) ?? new UnityEvent();
            e.AddListener(action);
            f.SetValue(target, e);
        }

        /// <summary>
        /// Goes through Add, so the collider is recorded and an existing BoxCollider is reused and
        /// overwritten.
        /// </summary>
        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, PhysicMaterial material = null)
            => Add<BoxCollider>(go, "size", size, "isTrigger", trigger, "sharedMaterial", material);

        public static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false) => Box(go, new Vector3(x, y, z), trigger);

        public static MeshRenderer Look(GameObject go, string material) => Add<MeshRenderer>(go, "sharedMaterial", Mat(material));

        // A visible solid box: scaled cube with a unit collider and a renderer.
        public static GameObject Block(string name, Transform parent, Vector3 pos, Vector3 size, string material, PhysicMaterial physic = null)
        {
            // The object's scale carries the size, so the unit collider, the rendered mesh and any
            // children all scale with it.
            var go = Go(name, parent, pos);
            go.transform.localScale = size;
            Box(go, Vector3.one, false, physic);
            Look(go, material);
            return go;
        }

        public static GameObject Trigger(string name, Transform parent, Vector3 pos, Vector3 size, int layer = TriggerLayer)
        {
            var go = Go(name, parent, pos);
            go.layer = layer;
            // Unlike Block, the size goes into the collider and the scale stays 1.
            Box(go, size, true);
            return go;
        }

        public static Material Mat(string name) => new Material(name);
        public static Texture2D Tex(string name) => new Texture2D(1, 1) { name = name };
        /// <summary>
        /// One second of mono audio at 44100 Hz, not streamed.
        /// </summary>
        public static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);
        /// <summary>
        /// Numbering starts at 1: Clips("step", 3) gives step_1, step_2 and step_3.
        /// </summary>
        public static AudioClip[] Clips(string name, int n) => Enumerable.Range(1, n).Select(i => Clip($"{name}_{i}")).ToArray();
        public static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

        // Piecewise linear curve from time/value pairs.
        public static AnimationCurve Curve(params float[] tv)
        {
            // A trailing odd value is ignored.
            int n = tv.Length / 2;
            var keys = new Keyframe[n];
            for (int i = 0; i < n; i++)
            {
                // Each key's in-tangent is the slope of the segment before it and its out-tangent
                // the slope after it, 0 at the ends, so each segment interpolates as a straight
                // line. Curve(0, 0.5f, 1, 2.5f) gives keys (0, 0.5) with out-slope 2 and (1, 2.5)
                // with in-slope 2. Equal consecutive times give infinite or NaN tangents.
                float slopeIn = i > 0 ? (tv[2 * i + 1] - tv[2 * i - 1]) / (tv[2 * i] - tv[2 * i - 2]) : 0;
                float slopeOut = i < n - 1 ? (tv[2 * i + 3] - tv[2 * i + 1]) / (tv[2 * i + 2] - tv[2 * i]) : 0;
                keys[i] = new Keyframe(tv[2 * i], tv[2 * i + 1], slopeIn, slopeOut);
            }
            return new AnimationCurve(keys);
        }

        public static ItemData Data(ItemCategory category, string name, string icon)
            => New<ItemData>("Category", category, "Name", name, "Icon", Tex(icon));

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
            => Add<TextMeshProUGUI>(Go(name, parent), "text", text);

        public static Image Bar(string name, Transform parent, float fill = 1)
            => Add<Image>(Go(name, parent), "fillAmount", fill);

        public static Light Lamp(GameObject go, LightType type, bool on = true) => Add<Light>(go, "type", type, "enabled", on);

        public static AudioSource Speaker(GameObject go, string clip, bool loop = false)
            => Add<AudioSource>(go, "clip", Clip(clip), "loop", loop, "playOnAwake", false);

        public static VisualIndicator Indicator(string name, Transform parent, float x, float y, float z, bool withLight = true)
        {
            var go = Go(name, parent, x, y, z);
            var r = Look(go, name + "_off");
            var light = withLight ? Lamp(go, LightType.Point, false) : null;
            // The renderer starts with the off material and the point light starts off; the on and
            // off materials are new Material objects, separate from the renderer's.
            return Add<VisualIndicator>(go, "renderer", r, "onMaterial", Mat(name + "_on"), "offMaterial", Mat(name + "_off"), "light", light);
        }

        public static InteractiveButton Pushbutton(string name, Transform parent, Vector3 pos, string message, UnityAction press)
        {
            var go = Go(name, parent, pos);
            // A 0.2 box gives the button something to hit; the press action is added to its
            // OnPress event.
            Box(go, 0.2f, 0.2f, 0.2f);
            Look(go, "button");
            var b = Add<InteractiveButton>(go, "InteractMessage", message);
            On(b, "OnPress", press);
            return b;
        }

        public static GameObject Ground(Transform parent, PhysicMaterial material)
            => Block("Ground", parent, V(0, -0.5f, 0), V(2000, 1, 2000), "sand", material);
    }
}
