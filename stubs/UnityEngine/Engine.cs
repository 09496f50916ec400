// Stand-in for Unity's player loop and runtime services (Time, Input, Debug, Application, Cursor, PlayerPrefs, Resources,
// SceneManager). Engine is not Unity API: it is what the host (stubs/Host) uses to register scenes and prefabs, hold keys
// and run frames of 1/60 s: FixedUpdate, the physics step, Update, invokes and coroutines, LateUpdate, then destroys and
// scene loads at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, so Time.deltaTime never changes and FixedUpdate
        /// runs exactly once per frame, whereas Unity varies deltaTime and runs FixedUpdate zero or
        /// more times at its own fixed step.
        /// </summary>
        public const double FrameTime = 1.0 / 60;
        internal static double now, levelLoadTime;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> collecting;
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal class Pending { public MonoBehaviour owner; public MethodInfo method; public double due; public float rate; }
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
        internal static int sceneToLoad = -1;
        internal static Scene active;

        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Pressed = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.asset);

        // Forgets every object, scene, prefab and setting, for a new run.
        public static void Reset()
        {
            foreach (var g in Live().Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            scenes.Clear(); resources.Clear(); Held.Clear(); Pressed.Clear(); Axes.Clear();
            Physics.pairs.Clear(); Physics.ignored.Clear(); PlayerPrefs.prefs.Clear();
            SceneManager.sceneLoaded = null;
            now = levelLoadTime = 0; sceneToLoad = -1; QuitRequested = false; Cursor.lockState = CursorLockMode.None;
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        // Builds a prefab or other asset: its scripts get no Awake, OnEnable or Start until it is instantiated.
        public static GameObject Asset(Func<GameObject> build)
        {
            GameObject go = null;
            Collect(() => go = build());
            foreach (var t in Tree(go.transform)) { t.gameObject.asset = true; objects.Remove(t.gameObject); }
            behaviours.RemoveAll(b => b.gameObject.asset);
            return go;
        }
        public static void AddPrefab(string path, Func<GameObject> build) => resources[path] = Asset(build);

        public static void LoadNow(string name) { SceneManager.LoadScene(name); EndOfFrame(); }

        public static void Frame()
        {
            now += FrameTime;
            RunStarts();
            Each("FixedUpdate");
            Physics.Step((float)FrameTime);
            RunStarts();
            Each("Update");
            foreach (var i in invokes.Where(i => i.due <= now + 1e-9).ToList())
            {
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                i.owner.Call(i.method, new object[0]);
            }
            foreach (var c in routines.ToList())
                if (!c.done && c.resumeAt <= now + 1e-9 && (c.waitFor == null || c.waitFor.done)) Step(c);
            routines.RemoveAll(c => c.done);
            Each("LateUpdate");
            EndOfFrame();
            Pressed.Clear();
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToList())
                if (!b.started && b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; b.Send("Start"); }
        }
        static void Each(string message)
        {
            foreach (var b in behaviours.ToList())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) b.Send(message);
        }

        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.Where(d => d.due <= now + 1e-9).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            int index = sceneToLoad;
            sceneToLoad = -1;
            if (index >= 0) foreach (var g in Live().Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            if (index < 0) return;
            active = new Scene(scenes[index].name, index);
            levelLoadTime = now;
            Activate(Collect(scenes[index].build));
            SceneManager.sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        // Runs build with Awake and OnEnable held back, and returns the scripts that it added.
        static List<MonoBehaviour> Collect(Action build)
        {
            var saved = collecting;
            collecting = new List<MonoBehaviour>();
            build();
            var made = collecting;
            collecting = saved;
            return made;
        }

        internal static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.ToList().SelectMany(Tree));
        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject go) => Tree(go.transform).SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().Where(b => !b.destroyed);

        internal static void Activate(IEnumerable<MonoBehaviour> list)
        {
            foreach (var b in list.ToList())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.awoken) { b.awoken = true; b.Send("Awake"); }
                if (b.enabled && !b.destroyed) b.Send("OnEnable");
            }
        }

        internal static void StopRoutines(MonoBehaviour b) { foreach (var c in routines.Where(c => c.owner == b)) c.done = true; }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var t in Tree(go.transform).Reverse())
                    foreach (var c in t.gameObject.components.ToList()) DestroyNow(c);
                go.transform.parentField?.children.Remove(go.transform);
                foreach (var t in Tree(go.transform)) t.gameObject.destroyed = true;
                return;
            }
            var comp = (Component)obj;
            if (comp is MonoBehaviour b)
            {
                if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) b.Send("OnDisable");
                if (b.awoken) b.Send("OnDestroy");
                StopRoutines(b);
                invokes.RemoveAll(i => i.owner == b);
            }
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(c);
            Step(c);
            return c;
        }
        static void Step(Coroutine c)
        {
            if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            c.waitFor = null;
            try { if (!c.routine.MoveNext()) { c.done = true; return; } }
            catch (Exception e) { Debug.LogError(e); c.done = true; return; }
            c.resumeAt = now + FrameTime;
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeAt = now + w.seconds; break;
                case Coroutine inner: c.waitFor = inner; break;
                case IEnumerator inner: c.waitFor = Run(c.owner, inner, null); break;
            }
        }

        // Object.Instantiate: copies the whole tree, its scripts' serialized fields with it, and points references
        // inside the tree at the copies; the copies get Awake and OnEnable once the whole copy is made.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var source = (original as Component)?.gameObject ?? (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var made = Collect(() =>
            {
                var copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList()) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            // A copy made while a scene or prefab is still being built gets Awake and OnEnable
            // only when that build is activated, whereas Unity calls Awake on an active copy
            // before Instantiate returns.
            if (collecting != null) collecting.AddRange(made); else Activate(made);
            return map[original];
        }
        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfField = source.activeSelfField };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed)) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentField = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every field of a type from the same assembly as Engine counts as serialized,
                    // private ones included, while Unity copies only its serialized fields.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Engine).Assembly;
                    if (!serialized || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    // A value that is not a Unity object, array, generic list, string or value
                    // type, such as an instance of a Serializable class, is left unset on the
                    // copy, whereas Unity copies Serializable class fields by value.
                    var v = f.GetValue(from);
                    if (v is Object o) f.SetValue(to, o != null && map.TryGetValue(o, out var m) ? m : o);
                    else if (v is Array a)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i);
                        f.SetValue(to, na);
                    }
                    else if (v is IList list && f.FieldType.IsGenericType)
                    {
                        var nl = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var e in list) nl.Add(e is Object oe && map.TryGetValue(oe, out var me) ? me : e);
                        f.SetValue(to, nl);
                    }
                    else if (v == null || v is string || f.FieldType.IsValueType) f.SetValue(to, v);
                }
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime => (float)Engine.FrameTime;
        public static float timeSinceLevelLoad => (float)(Engine.now - Engine.levelLoadTime);
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Escape, LeftShift, LeftBracket, RightBracket, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.Pressed.Contains(key);
        public static bool GetKey(string name) => GetKey(Key(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName)
        {
            // Horizontal and Vertical jump straight between -1, 0 and 1 with no smoothing, unlike
            // Unity's GetAxis; any other name reads the value the Host set, or 0, where Unity
            // throws for an axis that is not set up.
            float Dir(KeyCode plus, KeyCode alt, KeyCode minus, KeyCode altMinus) => (GetKey(plus) || GetKey(alt) ? 1 : 0) - (GetKey(minus) || GetKey(altMinus) ? 1 : 0);
            if (axisName == "Horizontal") return Dir(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Dir(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
            return Engine.Axes.TryGetValue(axisName, out var v) ? v : 0;
        }
        static KeyCode Key(string name) => Enum.TryParse(name, true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// Ignored here, since frames always advance by FrameTime, whereas Unity caps the frame
        /// rate with it.
        /// </summary>
        public static int targetFrameRate = -1;
        /// <summary>
        /// Only sets the flag that ends the Host's command loop and frame runs; nothing shuts down.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public enum CursorLockMode { None, Locked }
    public static class Cursor { public static CursorLockMode lockState; }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Holds ints only, in memory, and Engine.Reset clears them, whereas Unity's PlayerPrefs
        /// persist between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out var go) ? go : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => Engine.active;
        /// <summary>
        /// An index past the registered scenes throws in EndOfFrame after the old scene's objects
        /// are already destroyed, whereas Unity logs an error and keeps the current scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
        /// <summary>
        /// A name that was never added gives -1, so nothing loads and nothing is logged, unlike
        /// Unity, which logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = Engine.scenes.FindIndex(s => s.name == sceneName);
    }
}
