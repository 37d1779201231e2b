// Stand-in for the Unity engine: the scene, the frame loop, coroutines and the prefab text builder
// (README.md, Prefab text).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static IEnumerable<GameObject> All()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Tree(root)) yield return go;
        }

        private static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToArray())
                foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        /// <summary>Calls Awake (once) and OnEnable, or OnDisable, where an object's place in the
        /// active hierarchy changed.</summary>
        internal static void Changed(GameObject go, bool was)
        {
            if (was != go.activeInHierarchy) Walk(go, was);
        }

        private static void Walk(GameObject go, bool disable)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (disable) Disable(c);
                else Enable(c);
            }
            foreach (Transform c in go.transform.children.ToArray())
                if (c.gameObject.activeSelf) Walk(c.gameObject, disable);
        }

        internal static void Enable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", false, null, out _);
            }
            if (mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", false, null, out _);
        }

        private static void Disable(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            Call(c, "OnDisable", false, null, out _);
            foreach (Coroutine co in coroutines.ToArray()) if (co.owner == c) co.Stop();
        }

        /// <summary>
        /// Unlike Unity, which destroys an object only after the current frame's updates and calls
        /// OnDestroy on its scripts, this stub marks the tree destroyed and detaches it at once and
        /// calls no OnDestroy.
        /// </summary>
        internal static void Destroy(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                go.activeSelf = false;
                Changed(go, true);
            }
            foreach (GameObject d in Tree(go))
            {
                d.destroyed = true;
                foreach (Component c in d.components) c.destroyed = true;
            }
            go.transform.Detach();
        }

        /// <summary>Copies an object with its children and components; references inside the copy
        /// point at the copy.</summary>
        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            foreach (var pair in map)
            {
                if (!(pair.Key is Component)) continue;
                // Only public fields are copied here, while Unity also copies private fields
                // marked for serialization and gives the copy its own arrays and lists; this stub
                // shares any value that is not an Object or an array of Objects with the original.
                foreach (FieldInfo f in pair.Key.GetType().GetFields())
                {
                    if (f.IsStatic || f.IsInitOnly) continue;
                    object v = f.GetValue(pair.Key);
                    Object o = v as Object;
                    Array a = v as Array;
                    if (o is object && map.ContainsKey(o)) v = map[o];
                    else if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object e && map.ContainsKey(e)) b.SetValue(map[e], i);
                        v = b;
                    }
                    f.SetValue(pair.Value, v);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.isAsset = false;
            roots.Add(copy);
            Changed(copy, false);
            return copy;
        }

        private static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name, true) { activeSelf = src.activeSelf, layer = src.layer };
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = copy.Add(c.GetType());
            if (parent != null) copy.transform.Attach(parent);
            foreach (Transform child in src.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Calls the method of that name, public or private: with an argument its
        /// one-parameter form, else its parameterless form. False when there is none.</summary>
        internal static bool Call(object target, string name, bool hasArg, object arg, out object result)
        {
            result = null;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != name || ps.Length != (hasArg ? 1 : 0)) continue;
                    object[] args = hasArg ? new[] { Convert(arg, ps[0].ParameterType) } : null;
                    try { result = m.Invoke(target, args); }
                    catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                    return true;
                }
            }
            return false;
        }

        private static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg)) return arg;
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        internal static int RunFrames(int count, bool untilIdle)
        {
            int frame = 0;
            while (frame < count && !(untilIdle && coroutines.Count == 0))
            {
                frame++;
                Time.time += Time.deltaTime;
                foreach (GameObject go in All().ToArray())
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb == null || mb.destroyed || !go.activeInHierarchy) continue;
                        Guard(() =>
                        {
                            if (!mb.started)
                            {
                                mb.started = true;
                                Call(mb, "Start", false, null, out _);
                            }
                            Call(mb, "Update", false, null, out _);
                        });
                    }
                }
                foreach (Coroutine co in coroutines.ToArray())
                    if (co.Ready()) Guard(co.Step);
            }
            return frame;
        }

        /// <summary>As in Unity, an exception in a frame's script is logged and the frame goes on.</summary>
        private static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e); }
        }

        internal static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                try { t = asm.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
                catch (ReflectionTypeLoadException) { }
                if (t != null) break;
            }
            if (t == null) throw new ArgumentException("No component type " + name);
            return types[name] = t;
        }

        /// <summary>Builds the asset whose root is rootName from prefab text (README.md); null
        /// when the text holds none.</summary>
        internal static GameObject BuildPrefab(string text, string rootName)
        {
            var nodes = new Dictionary<string, GameObject>();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0].Split('/')[0] != rootName) continue;
                GameObject go = Node(parts[0], nodes);
                foreach (string part in parts.Skip(1))
                {
                    int eq = part.IndexOf('=');
                    if (eq < 0) go.Add(FindType(part));
                    else Set(go, part.Substring(0, eq), part.Substring(eq + 1));
                }
            }
            GameObject root;
            if (!nodes.TryGetValue(rootName, out root)) return null;
            foreach (GameObject go in nodes.Values)
            {
                foreach (Component c in go.components)
                {
                    foreach (FieldInfo f in c.GetType().GetFields())
                    {
                        bool wired = f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType);
                        if (f.IsStatic || !wired || f.GetValue(c) as Object != null) continue;
                        GameObject node = nodes.Values.FirstOrDefault(n => n.name == f.Name);
                        if (node != null)
                            f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)node : node.GetComponent(f.FieldType));
                    }
                }
            }
            return root;
        }

        private static GameObject Node(string path, Dictionary<string, GameObject> nodes)
        {
            GameObject go;
            if (nodes.TryGetValue(path, out go)) return go;
            int slash = path.LastIndexOf('/');
            go = new GameObject(path.Substring(slash + 1), true);
            if (slash >= 0) go.transform.Attach(Node(path.Substring(0, slash), nodes).transform);
            return nodes[path] = go;
        }

        private static void Set(GameObject go, string name, string value)
        {
            foreach (Component c in go.components)
            {
                FieldInfo f = c.GetType().GetField(name);
                if (f == null) continue;
                Type t = f.FieldType;
                f.SetValue(c, t.IsArray ? Array.CreateInstance(t.GetElementType(), int.Parse(value))
                    : t == typeof(string) ? value : System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture));
                return;
            }
            throw new ArgumentException("No field " + name + " on " + go.name);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        private readonly IEnumerator routine;
        private object waitFor;
        private float resumeAt;
        private bool stopped;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            this.owner = owner;
            this.name = name;
            this.routine = routine;
        }

        internal void Stop()
        {
            stopped = true;
            Scene.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (stopped) return false;
            // Any other yielded value, such as null or an IEnumerator, resumes on the next frame
            // here, whereas Unity runs a yielded IEnumerator as a nested coroutine first.
            if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
            Coroutine other = waitFor as Coroutine;
            return other == null || other.done;
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch
            {
                Stop();
                throw;
            }
            if (!more)
            {
                done = true;
                Stop();
                return;
            }
            waitFor = routine.Current;
            WaitForSeconds wait = waitFor as WaitForSeconds;
            if (wait != null) resumeAt = Time.time + wait.seconds;
        }
    }
}
