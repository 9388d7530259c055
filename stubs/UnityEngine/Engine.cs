// Stand-in for the Unity player loop: scenes built in code, frames of 1/60 s, physics steps of 0.02 s
// of scaled time, messages by name, Invoke, coroutines and deferred Destroy. Not part of Unity's API:
// the start and the tests drive the game through Headless.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Headless
{
    public static class Engine
    {
        class Pending { public MonoBehaviour Target; public string Method; public float Due, Rate; }
        class Doomed { public Object Target; public float Due; }

        internal static readonly List<GameObject> All = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Pending> Invokes = new List<Pending>();
        static readonly List<Doomed> Destroys = new List<Doomed>();
        static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<GameObject> Seen = new HashSet<GameObject>();
        static bool loading;
        static float fixedTime;
        static int pendingScene = -1;
        internal static AsyncOperation Async;
        internal static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();

        /// <summary>Where Debug.Log and the other stand-ins print.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Runs after every Update and Invoke pass; the networking stand-in calls its SyncVar hooks.</summary>
        public static event Action AfterUpdate;
        /// <summary>Runs on Reset, for the stand-ins that keep state of their own.</summary>
        public static event Action OnReset;

        public static int SceneIndex { get; private set; } = -1;
        public static string SceneName => SceneIndex < 0 ? "" : Scenes[SceneIndex].Name;
        public static int SceneCount => Scenes.Count;

        /// <summary>Registers a scene builder in build order.</summary>
        public static void AddScene(string name, Action build) => Scenes.Add((name, build));

        /// <summary>Marks a template: it and its children do not run until instantiated.</summary>
        public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

        /// <summary>Destroys every object and forgets time, input and pending calls; the scenes stay registered.</summary>
        public static void Reset()
        {
            foreach (var g in All) Kill(g);
            All.Clear(); Coroutines.Clear(); Invokes.Clear(); Destroys.Clear(); Errors.Clear(); Seen.Clear(); KeysUp.Clear();
            Time.time = 0; Time.timeScale = 1; fixedTime = 0; pendingScene = -1; Async = null; SceneIndex = -1;
            OnReset?.Invoke();
        }

        public static void LoadScene(string name) => LoadScene(IndexOf(name));

        /// <summary>Replaces every object but those kept by DontDestroyOnLoad, then builds and wakes the scene.</summary>
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= Scenes.Count) throw new ArgumentException("Scene not in the build: " + index);
            foreach (var g in Live(true).Where(g => g.transform.parent is null && !g.keep).ToList()) Kill(g);
            SceneIndex = index;
            var before = All.Count;
            loading = true;
            try { Scenes[index].Build(); } finally { loading = false; }
            foreach (var g in All.Skip(before).ToList()) if (g.transform.parent is null) Wake(g);
            FlushDestroys();
            SceneManager.Loaded(index);
        }

        internal static void RequestLoad(int index) => pendingScene = index;
        internal static int IndexOf(string name) => Scenes.FindIndex(s => s.Name == name);

        public static void RunSeconds(float seconds) { for (int i = 0; i < Math.Round(seconds * 60); i++) Frame(); }
        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, Invoke, coroutines, Destroy, scene loads.</summary>
        public static void Frame()
        {
            StartPending();
            float dt = 1f / 60f * Time.timeScale;
            fixedTime += dt;
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (var b in Behaviours(true)) Send(b, "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (var b in Behaviours(true)) Send(b, "Update");
            AfterUpdate?.Invoke();
            foreach (var p in Invokes.Where(p => p.Due <= Time.time + 1e-5f).ToList())
            {
                if (p.Rate < 0) Invokes.Remove(p); else p.Due += p.Rate;
                Send(p.Target, p.Method);
            }
            AfterUpdate?.Invoke();
            foreach (var c in Coroutines.ToList())
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) Coroutines.Remove(c);
            FlushDestroys();
            KeysUp.Clear();
            // Progress grows by 0.225 each frame. On the frame it passes 0.9, it is held at 0.9,
            // isDone turns true and the scene loads at the end of that same frame, whereas Unity
            // reports a progress of 1 once the load is done.
            if (Async != null && (Async.progress += 0.225f) > 0.9f)
            {
                Async.progress = 0.9f;
                pendingScene = Async.scene;
                Async.isDone = true;
                Async = null;
            }
            if (pendingScene >= 0)
            {
                var s = pendingScene;
                pendingScene = -1;
                LoadScene(s);
            }
        }

        static void StartPending()
        {
            foreach (var b in Behaviours(false).Where(b => b.awoken && !b.started))
            {
                b.started = true;
                b.BeforeStart();
                Send(b, "Start");
                var go = b.gameObject;
                // OnBecameVisible is sent once per object that has a Renderer, right after the
                // first Start of a script on it, whether or not any camera shows it, while Unity
                // sends it when a camera starts to render the object.
                if (go.GetComponent<Renderer>() != null && Seen.Add(go)) SendAll(go, "OnBecameVisible");
            }
        }

        /// <summary>Live objects: not destroyed, not templates, active in the hierarchy unless asked.</summary>
        public static IEnumerable<GameObject> Live(bool inactiveToo = false) =>
            All.ToList().Where(g => IsLive(g) && (inactiveToo || g.activeInHierarchy));

        internal static bool IsLive(GameObject g) => !g.destroyed && !g.transform.root.gameObject.prefab && !loading;

        static IEnumerable<MonoBehaviour> Behaviours(bool startedOnly) =>
            Live().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>()
                .Where(b => b.enabled && !b.destroyed && (!startedOnly || b.started)).ToList();

        /// <summary>Awake, once, for each script of an active live object and its active children.</summary>
        internal static void Wake(GameObject go)
        {
            if (!IsLive(go) || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            foreach (var child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        /// <summary>Exceptions that scripts threw, as Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Calls a message on the most-derived class that declares it, private ones included.</summary>
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Find(b.GetType(), message);
            if (m == null || b.destroyed) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Out.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + message + ")");
            }
        }

        /// <summary>Sends a message to every script on the object.</summary>
        public static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>()) Send(b, message, args);
        }

        static MethodInfo Find(Type t, string name)
        {
            if (Methods.TryGetValue((t, name), out var found)) return found;
            MethodInfo m = null;
            for (var c = t; m == null && c != null && c != typeof(MonoBehaviour); c = c.BaseType)
                m = c.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Methods[(t, name)] = m;
        }

        internal static void Invoke(MonoBehaviour b, string method, float time, float rate) =>
            Invokes.Add(new Pending { Target = b, Method = method, Due = Time.time + time, Rate = rate });

        internal static void StopCoroutines(GameObject go) =>
            Coroutines.RemoveAll(c => c.owner.gameObject == go || c.owner.transform.root == go.transform);

        internal static void Destroy(Object obj, float t)
        {
            if (obj) Destroys.Add(new Doomed { Target = obj, Due = Time.time + t });
        }

        static void FlushDestroys()
        {
            foreach (var d in Destroys.Where(d => d.Due <= Time.time + 1e-5f).ToList())
            {
                Destroys.Remove(d);
                if (d.Target is GameObject g) Kill(g);
                else if (d.Target is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else d.Target.destroyed = true;
            }
            All.RemoveAll(g => g.destroyed);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            g.transform.parent?.children.Remove(g.transform);
            foreach (var t in g.transform.children.ToList()) Kill(t.gameObject);
            // No OnDisable or OnDestroy message is sent to the object's scripts, unlike Unity,
            // which sends both.
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            Invokes.RemoveAll(p => p.Target.gameObject == g);
            Coroutines.RemoveAll(c => c.owner.gameObject == g);
        }

        /// <summary>Copies the whole hierarchy with its components' field values; references inside it point at the copies.</summary>
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, (Transform)Activator.CreateInstance(source.transform.GetType(), true))
            { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
            {
                var t = Clone(child.gameObject, map).transform;
                t.parentTransform = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // The game's scripts copy what Unity serializes; the stand-ins copy all their state.
                    if (t.Assembly != typeof(Engine).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                return n;
            }
            if (value is IList l && value.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in l) n.Add(Remap(e, map));
                return n;
            }
            // Any other value is shared, not copied: an int[] or a serializable class object ends
            // up as the same instance in the original and the copy, while Unity gives the copy its
            // own.
            return value;
        }

        /// <summary>The start's Escape key: Input.GetKeyUp answers true for the next frame.</summary>
        public static void KeyUp(KeyCode key) => KeysUp.Add(key);
    }
}

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// This stays at 0.02 and has no setter, while Unity lets scripts change it.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Headless.Engine.KeysUp.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Headless.Engine.Out.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("[OpenURL] " + url);
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>Keeps its keys in a file, so a restart keeps them.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-headless", "playerprefs.json");
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys => keys ??= File.Exists(FilePath)
            ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        /// <summary>
        /// A key stored by SetString with non-numeric text makes int.Parse throw a FormatException,
        /// while Unity keeps ints and strings apart and returns defaultValue.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Keys.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Keys.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// The file is written on every Set, while Unity writes its prefs on Save or when the
        /// application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Keys[key] = value.ToString(); Save(); }
        public static void SetString(string key, string value) { Keys[key] = value; Save(); }
        public static void DeleteAll() { Keys.Clear(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Keys));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using System;

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => LoadScene(Headless.Engine.IndexOf(sceneName));
        /// <summary>
        /// A scene name that is not in the build gives an index of -1, which requests nothing and
        /// is silently dropped. An index at or past the scene count throws an ArgumentException out
        /// of the next Frame. Unity logs an error in both cases instead.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Headless.Engine.RequestLoad(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Headless.Engine.Async = new AsyncOperation { scene = sceneBuildIndex };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void Loaded(int index) => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);

        public static Scene GetActiveScene() => new Scene { name = Headless.Engine.SceneName, buildIndex = Headless.Engine.SceneIndex };
    }
}
