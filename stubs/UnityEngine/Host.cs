// Stand-in for Unity, written for this project: the host's side of the engine (scenes, prefabs,
// the frame loop, messages, coroutines and the trigger and collision step). No rendering, sound or
// physics response.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static bool building;
        internal static string pendingScene;

        /// <summary>Every line the console shows: Debug.Log, logged errors and scene loads.</summary>
        public static readonly List<string> Logs = new List<string>();
        public static Action<string> Output;
        public static Action<Text> TextChanged;
        public static string Scene { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Makes a prefab: an object kept outside every scene, found by name.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { prefab = true };
            prefabs[name] = go;
            return go;
        }

        public static GameObject FindPrefab(string name) => prefabs.TryGetValue(name, out var p) ? p : null;

        internal static IEnumerable<GameObject> Live() => all.Where(g => g.Live).ToList();

        public static void Log(string line)
        {
            Logs.Add(line);
            Output?.Invoke(line);
        }

        /// <summary>Clears every object, coroutine, input and time; scenes and prefabs stay registered.</summary>
        public static void Reset()
        {
            Discard(g => true);
            pendingDestroy.Clear();
            touching.Clear();
            pendingScene = null;
            Scene = null;
            Logs.Clear();
            Time.now = 0;
            Input.Clear();
            Application.quit = false;
            Random.InitState(0);
            PhotonNetwork.Reset();
        }

        internal static MethodInfo Message(Type type, string name, int args)
        {
            if (messages.TryGetValue((type, name, args), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return messages[(type, name, args)] = m;
        }

        /// <summary>Calls a Unity message if the component has it; a throw is logged and the frame goes on.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Message(c.GetType(), name, args.Length);
            if (m != null) Invoke(m, c, args);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message);

        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) Send(c, "Awake");
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (var g in root.Tree().Where(g => g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToList()) Wake(c);
        }

        /// <summary>
        /// Clones a hierarchy: fields copied, arrays copied, references inside it pointed at the
        /// clone's own parts. The ready hook runs before the clone's components wake.
        /// </summary>
        internal static Dictionary<Object, Object> Clone(GameObject source, Vector3? position, Quaternion? rotation, Action<GameObject> ready)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                for (Type t = pair.Key.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
            }
            ready?.Invoke(root);
            if (root.Live && root.activeInHierarchy) AwakeTree(root);
            return map;
        }

        internal static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation, Action<GameObject> ready) =>
            (GameObject)Clone(prefab, position, rotation, ready)[prefab];

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
                map[c] = go.AddComponent(c.GetType());
            foreach (var child in source.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        static void Each(string message)
        {
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.enabled && b.started && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        /// <summary>One frame of Time.deltaTime seconds.</summary>
        public static void Step()
        {
            Time.now += Time.deltaTime;
            PhotonNetwork.Dispatch();
            foreach (var b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs once per Step whatever Time.deltaTime is. Unity runs it on its own
            // fixed timestep, zero or several times in a frame.
            Each("FixedUpdate");
            Physics();
            Each("Update");
            foreach (var c in coroutines.ToList())
                if (Time.now + 1e-6 >= c.wake && coroutines.Contains(c) && !Advance(c)) coroutines.Remove(c);
            foreach (var o in pendingDestroy.ToList()) Remove(o);
            pendingDestroy.Clear();
            if (pendingScene != null) LoadScene();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0 && !Application.quit; n--) Step();
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Advance(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.Live || !c.owner.gameObject.activeInHierarchy) return false;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); return false; }
            // Any yielded value other than WaitForSeconds, such as a nested coroutine or
            // WaitForEndOfFrame, resumes one frame later. Unity waits for what the value names.
            if (more) c.wake = Time.now + Math.Max(c.routine.Current is WaitForSeconds w ? w.seconds : 0, 1e-4);
            return more;
        }

        /// <summary>
        /// Neither this nor Discard sends OnDisable or OnDestroy, which Unity sends to the scripts
        /// of a destroyed object.
        /// </summary>
        static void Remove(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = g.Tree().ToList();
                foreach (var (a, b) in touching.Where(p => tree.Contains(p.Item1.gameObject) || tree.Contains(p.Item2.gameObject)).ToList())
                {
                    touching.Remove((a, b));
                    if (a.isTrigger || b.isTrigger) Contact(a, b, "OnTriggerExit2D");
                }
                foreach (var x in tree)
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                }
                g.transform.SetParent(null);
                all.Remove(g);
                all.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        /// <summary>Removes live objects at once, with their components and coroutines.</summary>
        static void Discard(Func<GameObject, bool> which)
        {
            foreach (var g in Live().Where(which))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            all.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Discard(g => !g.transform.Root.gameObject.keep);
            int first = all.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            Scene = name;
            Log("Scene: " + name);
            foreach (var g in all.Skip(first).Where(g => g.Live && g.transform.parent == null).ToList()) AwakeTree(g);
            PhotonNetwork.Loaded();
        }

        /// <summary>The pointer enters or leaves a UI object.</summary>
        public static void Pointer(GameObject target, bool enter)
        {
            foreach (var c in target.components.ToList())
                try
                {
                    if (enter && c is IPointerEnterHandler e) e.OnPointerEnter(new PointerEventData());
                    if (!enter && c is IPointerExitHandler x) x.OnPointerExit(new PointerEventData());
                }
                catch (Exception e) { LogException(e); }
        }

        /// <summary>
        /// Overlaps of enabled colliders of active objects under different roots: enter when a pair
        /// starts to overlap, stay while it does, exit when it stops or a side is gone.
        /// </summary>
        static void Physics()
        {
            var colliders = Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled).OrderBy(c => c.Min.x).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count && colliders[j].Min.x <= colliders[i].Max.x; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Contacts are reported with no Rigidbody2D on either side, while Unity's 2D
                    // physics needs one on at least one side of a pair.
                    if (a.transform.Root == b.transform.Root || !a.Overlaps(b)) continue;
                    now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            var before = touching;
            touching = now;
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (before.Contains((a, b)))
                {
                    if (trigger) Contact(a, b, "OnTriggerStay2D");
                }
                else if (trigger) Contact(a, b, "OnTriggerEnter2D");
                else
                {
                    // Only OnCollisionEnter2D is sent for solid pairs. Unity also sends
                    // OnCollisionStay2D and OnCollisionExit2D.
                    Tell(a, "OnCollisionEnter2D", new Collision2D(b));
                    Tell(b, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
            foreach (var (a, b) in before.Where(p => !now.Contains(p)))
                if (a.isTrigger || b.isTrigger) Contact(a, b, "OnTriggerExit2D");
        }

        static void Contact(Collider2D a, Collider2D b, string message)
        {
            Tell(a, message, b);
            Tell(b, message, a);
        }

        static void Tell(Collider2D to, string message, object other)
        {
            if (to.destroyed || to.gameObject.destroyed) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, message, other);
        }
    }
}
