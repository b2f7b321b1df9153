// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): not the engine, but a
// plain object model with the members that the game's scripts call. Host runs the scripts' lifecycle
// by name in frames of 1/60 s; nothing is rendered and no physics is simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string objectName;
        [NonSerialized] internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var copy = GameObject.Clone(original, map);
            foreach (var pair in map)
                if (pair.Key is Component)
                    for (var t = pair.Key.GetType(); t != null; t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            // Every instance field not marked NonSerialized is copied here,
                            // private ones included, whereas Unity's Instantiate copies only
                            // public fields and those marked [SerializeField].
                            if (f.IsNotSerialized) continue;
                            var v = f.GetValue(pair.Key);
                            f.SetValue(pair.Value, v is Button.ButtonClickedEvent e ? e.Copy() : v != null && map.TryGetValue(v, out var m) ? m : v);
                        }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.scene?.roots.Add(copy);
            Host.AwakeTree(copy);
            return copy;
        }

        /// <summary>
        /// Removal waits for Host.EndFrame, and no OnDestroy is called for it, while Unity calls
        /// OnDestroy on the destroyed scripts. Nor does a destroyed object compare equal to null
        /// here, as Unity's overloaded == makes it do.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            Host.doomed.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>Joins the loaded scene; with typeof(RectTransform) its transform is a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
            : this(name, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            Host.scene?.roots.Add(this);
        }

        GameObject(string name, Transform transform)
        {
            this.name = name;
            Attach(transform);
        }

        internal static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name, (Transform)Activator.CreateInstance(original.transform.GetType())) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform)
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // No OnEnable or OnDisable is sent here, unlike Unity; activating only runs Awake on
            // scripts not yet awoken, and only for an object in the loaded scene.
            if (value) Host.AwakeTree(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            if (c is MonoBehaviour m && Host.Live(this)) Host.Awake(m);
            return c;
        }

        /// <summary>
        /// Matches the exact name only, where Unity's Find also accepts a path with '/' separators.
        /// </summary>
        public static GameObject Find(string name) => Host.Objects().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => Host.Later(this, time, false, () => Host.Call(this, methodName));

        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// Each position is kept as set, world and local at once, so a parent's position, rotation
        /// and scale never move its children, unlike Unity.
        /// </summary>
        public Vector3 position, eulerAngles, localScale = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation { get => new Quaternion { eulerAngles = eulerAngles }; set => eulerAngles = value.eulerAngles; }
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// Built from this transform's own fields only, with rotation as Euler angles, while
        /// Unity's matrix also folds in every parent.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => new Matrix4x4 { position = position, rotation = eulerAngles, scale = localScale };

        /// <summary>
        /// SetParent(null) on a child takes it out of its parent without adding it to the scene
        /// roots, so it drops out of Objects and Find; Unity makes it a root of the scene instead.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.scene?.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMax, sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3();
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    /// <summary>Holds its Euler angles only.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
    }

    /// <summary>A transform's position, rotation and scale, kept as they are.</summary>
    public struct Matrix4x4
    {
        public Vector3 position, rotation, scale;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color grey => gray;
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public class Collider : Component { }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; }
    public class Rigidbody : Component { public bool useGravity = true, isKinematic; }
    public class Animator : Behaviour { }
    public class Terrain : Behaviour { public bool drawTreesAndFoliage = true; }
    public class Light : Behaviour { public float intensity = 1; }
    public class TextMesh : Component { public string text = ""; }
    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log("sound: " + name);
        public void Stop() => Debug.Log("sound stopped: " + name);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public enum KeyCode { A, D, R, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key) && !Host.lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !Host.keys.Contains(key) && Host.lastKeys.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime, smoothDeltaTime, timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static void OpenURL(string url) => Debug.Log("open: " + url);
        public static void Quit()
        {
            Host.quit = true;
            Debug.Log("quit");
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Megabytes the .NET garbage collector may use, which can differ from the physical memory
        /// that Unity reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Never returns max here, while Unity's float Range includes both ends.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.prefabs.TryGetValue(path, out var prefab) ? prefab : null;
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;
        public static readonly List<(Matrix4x4 matrix, Color color, Vector3 center, Vector3 size)> cubes = new List<(Matrix4x4, Color, Vector3, Vector3)>();
        public static void DrawCube(Vector3 center, Vector3 size) => cubes.Add((matrix, color, center, size));
    }

    /// <summary>Held in memory, and written through to the file that the host names.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        /// <summary>
        /// Writes the whole file on every change, while Unity writes to disk only on
        /// PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(p => p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture) + (p.Value is float ? "\tfloat" : "")));
        }

        internal static void Load()
        {
            foreach (var line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                var f = line.Split('\t');
                values[f[0]] = f.Length > 2 ? float.Parse(f[1], CultureInfo.InvariantCulture) : (object)int.Parse(f[1]);
            }
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }

    /// <summary>
    /// The host's side of the engine, for the stand-in player and the tests: the registered scenes and
    /// prefabs, the frame loop, held keys, trigger events and gizmo drawing.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1 / 60f;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool quit;
        internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static Scene scene;
        internal static int pending = -1;
        static bool loading;
        static long frames;
        static double clock;
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer
        {
            public MonoBehaviour owner;
            public double due;
            public long frame;
            public bool coroutine;
            public Action act;
        }

        /// <summary>Registers a scene builder; build index = order of registration.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Registers a template for Resources.Load: an asset in no scene, whose scripts never run.</summary>
        public static void AddPrefab(string path, GameObject template)
        {
            scene?.roots.Remove(template);
            prefabs[path] = template;
        }

        /// <summary>Keeps PlayerPrefs in this file, loading what it holds.</summary>
        public static void KeepPrefs(string path)
        {
            PlayerPrefs.file = path;
            PlayerPrefs.Load();
        }

        public static void Reset()
        {
            scene = null;
            pending = -1;
            timers.Clear();
            doomed.Clear();
            keys.Clear();
            lastKeys.Clear();
            quit = false;
            Time.timeScale = 1;
        }

        /// <summary>The active objects of the loaded scene, depth first.</summary>
        public static IEnumerable<GameObject> Objects() => scene == null ? new GameObject[0] : Tree(scene.roots);

        static IEnumerable<GameObject> Tree(IEnumerable<GameObject> roots)
        {
            foreach (var g in roots.ToList())
                if (g.activeSelf)
                {
                    yield return g;
                    foreach (var child in Tree(g.transform.Cast<Transform>().Select(t => t.gameObject))) yield return child;
                }
        }

        static List<MonoBehaviour> Scripts(IEnumerable<GameObject> objects) => objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) Frame();
        }

        public static void Frame()
        {
            frames++;
            Time.deltaTime = Time.smoothDeltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            var scripts = Scripts(Objects());
            foreach (var s in scripts)
                if (s.enabled && s.awoken && !s.started)
                {
                    s.started = true;
                    Call(s, "Start");
                }
            foreach (var s in scripts)
                if (s.enabled && s.started && s.gameObject.activeInHierarchy) Call(s, "Update");
            foreach (var t in timers.ToList())
                if (t.frame < frames && clock + 1e-6 >= t.due)
                {
                    timers.Remove(t);
                    if (t.owner == null || InScene(t.owner.gameObject) && !t.owner.destroyed && (!t.coroutine || t.owner.gameObject.activeInHierarchy))
                        Guard(t.act);
                }
            lastKeys = new HashSet<KeyCode>(keys);
            EndFrame();
        }

        /// <summary>Removes what was destroyed, then unloads the scene (OnDestroy) and loads the one asked for.</summary>
        public static void EndFrame()
        {
            foreach (var o in doomed.ToList())
            {
                if (o is GameObject g)
                {
                    g.transform.SetParent(null);
                    scene?.roots.Remove(g);
                }
                else if (o is Component c) c.gameObject.components.Remove(c);
            }
            doomed.Clear();
            if (pending < 0) return;
            var (name, build) = scenes[pending];
            foreach (var s in Scripts(Objects())) Call(s, "OnDestroy");
            scene = new Scene(name, pending);
            pending = -1;
            timers.RemoveAll(t => t.owner != null);
            loading = true;
            build();
            loading = false;
            Debug.Log("scene: " + name);
            foreach (var s in Scripts(Objects())) Awake(s);
            EndFrame();
        }

        /// <summary>Moves mover into target, then calls OnTriggerEnter on both with the other's Collider.</summary>
        public static void Trigger(GameObject mover, GameObject target)
        {
            mover.transform.position = target.transform.position;
            foreach (var s in Scripts(new[] { mover })) Call(s, "OnTriggerEnter", target.GetComponent<Collider>());
            foreach (var s in Scripts(new[] { target })) Call(s, "OnTriggerEnter", mover.GetComponent<Collider>());
            EndFrame();
        }

        public static void DrawGizmos()
        {
            Gizmos.cubes.Clear();
            foreach (var s in Scripts(Objects())) Call(s, "OnDrawGizmos");
        }

        internal static bool InScene(GameObject g)
        {
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            return scene != null && scene.roots.Contains(g);
        }

        internal static bool Live(GameObject g) => !loading && InScene(g) && g.activeInHierarchy;

        internal static void AwakeTree(GameObject g)
        {
            if (Live(g))
                foreach (var s in Scripts(Tree(new[] { g }))) Awake(s);
        }

        internal static void Awake(MonoBehaviour s)
        {
            if (s.awoken) return;
            s.awoken = true;
            Call(s, "Awake");
        }

        internal static void Later(MonoBehaviour owner, float seconds, bool coroutine, Action act) =>
            timers.Add(new Timer { owner = owner, due = clock + seconds, frame = frames, coroutine = coroutine, act = act });

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Later(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, true, () => Step(owner, routine));
        }

        /// <summary>Calls a script's message by name, as the engine does; a script error is printed.</summary>
        internal static void Call(MonoBehaviour s, string message, params object[] args)
        {
            var key = (s.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = s.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Guard(() => m.Invoke(s, m.GetParameters().Length == 0 ? null : args));
        }

        static void Guard(Action act)
        {
            try { act(); }
            catch (Exception e)
            {
                Debug.Log("error: " + ((e as TargetInvocationException)?.InnerException ?? e));
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public readonly string name;
        public readonly int buildIndex;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.scene;
        /// <summary>
        /// The index is not checked: one past the last registered scene makes EndFrame throw on
        /// scenes[pending], and a negative one is ignored without a message, while Unity logs an
        /// error for either.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pending = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            int index = Host.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.Log("error: Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else Host.pending = index;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}
