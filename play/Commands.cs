/*
 * Reads text commands one line at a time and drives the scene through Host. Run reads until input
 * ends or Host.QuitRequested is set, echoing lines when standard input is redirected, and passes
 * each line to Execute. Execute splits the line on whitespace, matches the first word without
 * regard to case and dispatches to the key, button, axis, mouse and inspection handlers. Find
 * resolves an object name or slash path for several commands and passes over anything under a
 * switched-off Prefabs holder. The show command prints either on-screen text and images or one
 * object's components, whose public state State, Safe and Fmt gather by reflection and expand at
 * most one level deep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    // Reads typed commands, one a line, and turns them into input and frames of the stand-in.
    public class CommandReader
    {
        /// <summary>
        /// Invariant culture, so numbers parse with a dot and print alike on any machine locale:
        /// "0.5" parses as 0.5, and 0.5f prints as "0.50".
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// Property names that State leaves out of every listing. In Unity, reading
        /// Renderer.material or materials instantiates a per-renderer copy, so listing them would
        /// alter the object being shown.
        /// </summary>
        static readonly HashSet<string> Hidden = new HashSet<string> { "isActiveAndEnabled", "material", "materials", "bounds", "runInEditMode" };

        public static void Run(TextReader input)
        {
            // Echo only when reading the process's own stdin while it is redirected, so a piped
            // script's transcript shows each command before its output; typed input is not
            // repeated.
            bool echo = input == Console.In && Console.IsInputRedirected;
            string line;
            // The quit flag is checked before each read, so the loop stops as soon as a command
            // sets it or when ReadLine returns null at end of input.
            while (!Host.QuitRequested && (line = input.ReadLine()) != null)
            {
                // Blank lines are not echoed, but they still reach Execute, which ignores them.
                if (echo && line.Trim().Length > 0)
                {
                    Host.Print("> " + line.Trim());
                }
                Execute(line);
            }
        }

        public static void Execute(string line)
        {
            // A null separator splits on any whitespace, and empty entries are dropped, so "
            // press   Space " yields ["press", "Space"].
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Empty lines and lines whose first word starts with # are comments and do nothing.
            if (w.Length == 0 || w[0].StartsWith("#"))
            {
                return;
            }
            // Everything after the command word is rejoined with single spaces, so names of
            // several words survive: "show Left   Engine" gives rest "Left Engine".
            string rest = string.Join(" ", w.Skip(1));
            switch (w[0].ToLowerInvariant())
            {
                case "wait":
                    // Exactly one numeric argument is accepted. "wait 1.5" passes 1.5 to Host.Run,
                    // while "wait" or "wait 1 2" prints the usage line.
                    if (w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, Inv, out float s))
                    {
                        Host.Run(s);
                    }
                    else
                    {
                        Host.Print("usage: wait SECONDS");
                    }
                    break;
                case "press":
                    // The input goes down, one Host.Frame runs, and then it is released with no
                    // further frame. The release is sent only when Control accepted the name, so
                    // an empty name prints usage once and runs no frame.
                    if (Control(rest, true))
                    {
                        Host.Frame();
                        Control(rest, false);
                    }
                    break;
                case "hold":
                    Control(rest, true);
                    break;
                case "release":
                    Control(rest, false);
                    break;
                case "axis":
                    // The value is the last word and the axis name is every word between, so "axis
                    // Mouse X 0.5" sets "Mouse X" to 0.5 (Skip(1).Take(4 - 2) takes "Mouse" and
                    // "X").
                    if (w.Length >= 3 && float.TryParse(w[^1], NumberStyles.Float, Inv, out float v))
                    {
                        Host.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), v);
                    }
                    else
                    {
                        Host.Print("usage: axis NAME VALUE");
                    }
                    break;
                case "aim":
                    // For an unknown name, Find prints a message and returns null, and Aim then
                    // does nothing.
                    Aim(Find(rest));
                    break;
                case "point":
                    // The raw words are passed on so Point can split off a trailing offset.
                    Point(w.Skip(1).ToArray());
                    break;
                case "click":
                    // Button 0 stays down until unclick; each of the two commands runs one
                    // Host.Frame after changing it.
                    Host.SetMouseButton(0, true);
                    Host.Frame();
                    break;
                case "unclick":
                    Host.SetMouseButton(0, false);
                    Host.Frame();
                    break;
                case "show":
                    // With no argument, show lists the screen's UI; otherwise the rest of the line
                    // names one object to describe.
                    if (rest.Length == 0)
                    {
                        ShowScreen();
                    }
                    else
                    {
                        ShowObject(Find(rest));
                    }
                    break;
                default:
                    Host.Print($"unknown command: {w[0]} (wait, press, hold, release, axis, aim, point, click, unclick, show)");
                    break;
            }
        }

        /// <summary>
        /// Sets a key or a named button down or up without running a frame, and returns false only
        /// for an empty name. A name starting with a letter that parses case-sensitively as a
        /// KeyCode member, such as "Space", goes to SetKey; anything else, such as "Fire1", goes to
        /// SetButton. The letter check keeps a numeric name like "32" from parsing as a raw enum
        /// value.
        /// </summary>
        static bool Control(string name, bool down)
        {
            if (name.Length == 0)
            {
                Host.Print("usage: press|hold|release NAME");
                return false;
            }
            if (char.IsLetter(name[0]) && Enum.TryParse(name, out KeyCode key))
            {
                Host.SetKey(key, down);
            }
            else
            {
                Host.SetButton(name, down);
            }
            return true;
        }

        // NAME, NAME(Clone) or a path like BatterySlot1/Battery; objects kept as prefabs are passed over.
        public static GameObject Find(string name)
        {
            // The first segment is matched against Host.Objects by exact name, then by name plus
            // "(Clone)", each time skipping prefab templates, and falls back to Host.Find. Later
            // segments go through direct children and also accept "(Clone)", so
            // "BatterySlot1/Battery" reaches a cloned Battery under that slot. If any segment is
            // missing, the result is null and one message is printed.
            string[] path = name.Split('/');
            GameObject go = Host.Objects.FirstOrDefault(o => o.name == path[0] && !IsPrefab(o))
                ?? Host.Objects.FirstOrDefault(o => o.name == path[0] + "(Clone)" && !IsPrefab(o)) ?? Host.Find(path[0]);
            for (int i = 1; go != null && i < path.Length; i++)
            {
                go = (go.transform.Find(path[i]) ?? go.transform.Find(path[i] + "(Clone)"))?.gameObject;
            }
            if (go == null)
            {
                Host.Print($"no object named {name}");
            }
            return go;
        }

        /// <summary>
        /// Walks from the object itself up to the root and returns true when any transform on the
        /// way is named Prefabs and is itself switched off (activeSelf false). Kit.Root sets up its
        /// Prefabs holder in exactly this way.
        /// </summary>
        static bool IsPrefab(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (t.name == "Prefabs" && !t.gameObject.activeSelf)
                {
                    return true;
                }
            }
            return false;
        }

        // Mouse X turns the body (yaw) and Mouse Y the camera (pitch), each scaled by PlayerCamera.mouseMultipliers.
        static void Aim(GameObject target)
        {
            // The first object carrying a PlayerCamera supplies the pitch transform and the mouse
            // multipliers.
            var look = Host.Objects.Select(o => o.GetComponent<PlayerCamera>()).FirstOrDefault(c => c != null);
            Camera view = Camera.main;
            // A missing target, PlayerCamera or main camera makes aim a silent no-op; Find has
            // already reported an unknown name.
            if (target == null || look == null || view == null)
            {
                return;
            }
            // The field is read by reflection through Kit.Get, which looks it up by name along the
            // component's type chain.
            var cam = (Transform)Kit.Get(look, "cameraTransform");
            // The main camera's world rotation with the pitch transform's local rotation taken
            // off; this is the frame in which the direction to the target is measured.
            Quaternion body = view.transform.rotation * Quaternion.Inverse(cam.localRotation);
            // Direction to the target expressed in that frame, so x and z give the yaw needed and
            // y gives the pitch.
            Vector3 d = Quaternion.Inverse(body) * (target.transform.position - view.transform.position);
            // A target straight ahead gives 0, and one due right, d = (1, 0, 0), gives 90 degrees.
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            // Negated because in Unity a positive rotation about x tilts the view down; d = (0, 1,
            // 1) gives -45.
            float pitch = -Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
            // The current pitch is moved from 0..360 into -180..180, so 350 becomes -10 and the
            // difference to the target takes the short way.
            float current = cam.localEulerAngles.x > 180 ? cam.localEulerAngles.x - 360 : cam.localEulerAngles.x;
            // Each axis gets the angle still needed divided by its multiplier, so one frame of
            // input covers the whole turn: a 30-degree yaw with mouseMultipliers.x of 2 sends 15.
            Host.SetAxis("Mouse X", yaw / look.mouseMultipliers.x);
            Host.SetAxis("Mouse Y", (current - pitch) / look.mouseMultipliers.y);
            Host.Frame();
            // The axes are zeroed and another frame runs, so later frames get no further mouse
            // input from this command.
            Host.SetAxis("Mouse X", 0);
            Host.SetAxis("Mouse Y", 0);
            Host.Frame();
        }

        static void Point(string[] w)
        {
            var offset = Vector3.zero;
            int n = w.Length;
            // Three trailing numbers after at least one name word form a local offset. "point
            // Screen 0 0.5 0" targets half a unit up in Screen's local space, and "point Screen"
            // targets its pivot.
            if (n >= 4 && w.Skip(n - 3).All(x => float.TryParse(x, NumberStyles.Float, Inv, out _)))
            {
                offset = new Vector3(F(w[n - 3]), F(w[n - 2]), F(w[n - 1]));
                n -= 3;
            }
            var go = Find(string.Join(" ", w.Take(n)));
            Camera view = Camera.main;
            if (go != null && view != null)
            {
                // TransformPoint rotates and scales the offset with the object; the main camera
                // then projects the world point to screen coordinates, with z as depth.
                Host.MousePosition = view.WorldToScreenPoint(go.transform.TransformPoint(offset));
            }
        }

        /// <summary>
        /// Called only on words already checked with TryParse, so Parse does not throw here.
        /// </summary>
        static float F(string s) => float.Parse(s, NumberStyles.Float, Inv);

        static void ShowScreen()
        {
            Host.Print($"cursor: {Cursor.lockState}");
            // For each object active in the hierarchy, prints TMP text with newlines as " | ",
            // Image fill to two decimals, and RawImage on/off with its texture name; other
            // components print nothing.
            foreach (var go in Host.Objects.Where(o => o.activeInHierarchy))
            {
                foreach (var c in go.GetComponents<Component>())
                {
                    // The texture test uses Unity's object truthiness, so a missing or destroyed
                    // texture prints "-".
                    string value = c switch
                    {
                        TMP_Text t => t.text.TrimEnd('\n').Replace("\n", " | "),
                        Image i => i.fillAmount.ToString("0.00", Inv),
                        RawImage r => (r.enabled ? "on " : "off ") + (r.texture ? r.texture.name : "-"),
                        _ => null
                    };
                    if (value != null)
                    {
                        Host.Print($"{go.name}: {value}");
                    }
                }
            }
        }

        static void ShowObject(GameObject go)
        {
            // A null here has already been reported by Find.
            if (go == null)
            {
                return;
            }
            var t = go.transform;
            Host.Print($"{go.name}{(IsPrefab(go) ? " (prefab)" : "")}: active={go.activeInHierarchy} position={t.position} rotation={t.eulerAngles}");
            // Find returns only the first match, so the count tells whether other objects with the
            // same name, templates excepted, are hidden behind it.
            int same = Host.Objects.Count(o => o.name == go.name && !IsPrefab(o));
            if (same > 1)
            {
                Host.Print($"  ({same} objects named {go.name}; this is the first)");
            }
            foreach (var c in go.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                // Only a disabled MonoBehaviour is flagged; a built-in Behaviour such as Light
                // shows no marker even when switched off.
                string off = c is Behaviour b && !b.enabled && c is MonoBehaviour ? " (disabled)" : "";
                Host.Print($"  {c.GetType().Name}{off}: " + string.Join(" ", State(c)));
            }
            if (t.childCount > 0)
            {
                // Direct children only; those switched off themselves get "(off)".
                var names = Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject)
                    .Select(g => g.activeSelf ? g.name : g.name + "(off)");
                Host.Print("  children: " + string.Join(", ", names));
            }
        }

        // Public state: what the game's own types declare and what the stand-in's types keep.
        static IEnumerable<string> State(object c, int depth = 1)
        {
            // Types outside the assembly that defines Component also list public static members;
            // Unity's own components list only public instance members.
            bool game = c.GetType().Assembly != typeof(Component).Assembly;
            // Property names already yielded, so a property redeclared further down the hierarchy
            // appears once, from the most derived type; fields are not deduplicated.
            var seen = new HashSet<string>();
            // For a script the walk stops before MonoBehaviour; for a built-in such as Light it
            // still reaches Behaviour, so enabled is listed there.
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | (game ? BindingFlags.Static : 0);
                // Indexers need arguments and are skipped.
                foreach (var p in t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0 && !Hidden.Contains(p.Name) && seen.Add(p.Name)))
                {
                    // Each getter runs inside Safe, so one that throws shows "?" and the listing
                    // goes on; static getters are invoked with no target.
                    yield return $"{p.Name}={Safe(() => p.GetValue(p.GetMethod.IsStatic ? null : c), depth)}";
                }
                foreach (var f in t.GetFields(flags).Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                {
                    yield return $"{f.Name}={Safe(() => f.GetValue(f.IsStatic ? null : c), depth)}";
                }
            }
        }

        /// <summary>
        /// Any exception from reading or formatting becomes "?". Because State yields lazily inside
        /// string.Join, one failing member would otherwise end the whole line.
        /// </summary>
        static string Safe(Func<object> get, int depth)
        {
            try
            {
                return Fmt(get(), depth);
            }
            catch (Exception)
            {
                return "?";
            }
        }

        /// <summary>
        /// Renders a value on one line: numbers to two decimals, strings quoted, quaternions as
        /// Euler angles, Unity objects by name, dictionaries and lists inline. Collection elements
        /// and material values are formatted at depth 0, so they never expand further.
        /// </summary>
        static string Fmt(object v, int depth)
        {
            switch (v)
            {
                case null:
                    return "null";
                case float f:
                    return f.ToString("0.00", Inv);
                case double d:
                    return d.ToString("0.00", Inv);
                case string s:
                    return "\"" + s.TrimEnd('\n').Replace("\n", " | ") + "\"";
                case Quaternion q:
                    return q.eulerAngles.ToString();
                case Material m:
                    // A material shows its name and, when it has float entries, each as key=value
                    // in braces.
                    return m.name + (m.floats.Count > 0 ? "{" + string.Join(", ", m.floats.Select(p => $"{p.Key}={Fmt(p.Value, 0)}")) + "}" : "");
                case UnityEngine.Object o:
                    // Unity's overloaded truth test treats a destroyed object as false, so it
                    // prints "null" even though the reference is not null.
                    return o ? o.name : "null";
                // Dictionaries are matched before IEnumerable, which they also are, so they print
                // as key=value pairs.
                case IDictionary dict:
                    return "{" + string.Join(", ", dict.Keys.Cast<object>().Select(k => $"{k}={Fmt(dict[k], 0)}")) + "}";
                case IEnumerable list:
                    // At most the first 8 elements are shown, with no marker when more are cut
                    // off; strings were matched earlier and never arrive here as characters.
                    return "[" + string.Join(", ", list.Cast<object>().Take(8).Select(x => Fmt(x, 0))) + "]";
            }
            Type type = v.GetType();
            // At depth 1, a class from outside Unity's core assembly is expanded into its public
            // members through State at depth 0, so nesting stops after one level. Structs and
            // Unity types fall back to ToString.
            if (depth > 0 && type.IsClass && type.Assembly != typeof(Component).Assembly)
            {
                return "{" + string.Join(" ", State(v, 0)) + "}";
            }
            return v.ToString();
        }
    }
}
