// Stand-in for Unity's engine (UnityEngine), not the engine itself: no renderer, no sound, no editor.
// It holds only the members that src/ calls, plus Engine, the player loop that the host (example/,
// tests/) drives frame by frame after giving it a scene builder for each build index.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The player loop: scenes by build index, messages by name, Invoke and Destroy.</summary>
    public static class Engine
    {
        public static int sceneIndex { get; private set; }
        public static bool quit { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Action[] builders;
        static int nextScene = -1;

        /// <summary>Starts a new run with the settings file read again, at build index 0.</summary>
        public static void Run(params Action[] sceneBuilders)
        {
            builders = sceneBuilders;
            quit = false;
            Time.time = 0f;
            Input.Clear();
            PlayerPrefs.Load();
            Load(0);
        }

        internal static void LoadScene(int index) => nextScene = index;

        static void Load(int index)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            invokes.Clear();
            destroyed.Clear();
            Physics.Clear();
            nextScene = -1;
            sceneIndex = index;
            builders[index]();
        }

        /// <summary>One frame: FixedUpdate and a physics step, Update, due Invokes, then Destroy and LoadScene.</summary>
        public static void Frame()
        {
            // Exactly one FixedUpdate runs per frame, and deltaTime is always fixedDeltaTime. In
            // Unity, by contrast, FixedUpdate runs zero or more times per frame and deltaTime
            // varies.
            Time.deltaTime = Time.fixedDeltaTime;
            Send("FixedUpdate");
            Physics.Step(Time.fixedDeltaTime);
            Time.time += Time.deltaTime;
            Send("Update");
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target) Call(call.target, call.method);
            }
            Input.EndFrame();
            foreach (var go in destroyed.Distinct().ToList()) Remove(go);
            destroyed.Clear();
            if (nextScene >= 0) Load(nextScene);
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            go.transform.parent?.children.Remove(go.transform);
            go.transform.children.ToList().ForEach(c => Remove(c.gameObject));
        }

        /// <summary>The components of type T on active objects.</summary>
        internal static List<T> Active<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Awake, then Start, for behaviours on active objects that have not had them; then the message.</summary>
        static void Send(string message)
        {
            // Awake and Start wait for the next frame's first message, unlike Unity, which calls
            // Awake as the object is created or activated; OnEnable and OnDisable are never sent
            // here.
            foreach (var b in Active<MonoBehaviour>().Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in Active<MonoBehaviour>().Where(b => !b.started))
            {
                if (!b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Active<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy && !b.gameObject.destroyed) Call(b, message);
        }

        internal static void Call(MonoBehaviour target, string name, object arg = null)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add((target, method, Time.time + delay));
    }

    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool alive => true;
        public static implicit operator bool(Object o) => o is not null && o.alive;
        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing here, unlike Unity, which removes it; a
            // GameObject goes at the end of the frame.
            if (obj is GameObject go) Engine.destroyed.Add(go);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        /// <summary>For the host's scene builders: a new object in the loaded scene, under a parent if given.</summary>
        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (parent != null)
            {
                transform.parent = parent.transform;
                parent.transform.children.Add(transform);
            }
            Engine.objects.Add(this);
        }

        internal override bool alive => !destroyed;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Only exact names match; a name with '/' is not walked as a path, as it would be in
        /// Unity.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

        internal void Send(string message, object arg)
        {
            if (activeInHierarchy)
                foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, message, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => gameObject.alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent { get; internal set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.Find(c => c.name == n);

        public Vector3 position
        {
            // Parent scale is ignored, unlike Unity, where each parent's localScale scales the
            // child's offset.
            get => parent == null ? local : parent.position + parent.rotation * local;
            set => local = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);
        public Vector3 right => rotation * new Vector3(1f, 0f, 0f);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Fixed at Unity's default of 0.02 s and cannot be set here.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        internal static float time;
    }

    public enum KeyCode { Return, Escape, Space, Tab, A, C, D, E, F, R, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl }

    /// <summary>Keys held by the host; the edges are seen on the frame that they change.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> mouse = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
        /// <summary>
        /// Keyboard axes jump straight between -1, 0 and 1, unlike Unity's GetAxis, which smooths
        /// them.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow),
            "Vertical" => Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow),
            _ => mouse.GetValueOrDefault(axisName),
        };

        static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2) =>
            (GetKey(plus) || GetKey(plus2) ? 1f : 0f) - (GetKey(minus) || GetKey(minus2) ? 1f : 0f);

        /// <summary>For the host: press or release a key.</summary>
        public static void Hold(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        /// <summary>For the host: "Mouse X" or "Mouse Y" for the next frame.</summary>
        public static void Move(float x, float y)
        {
            mouse["Mouse X"] = x;
            mouse["Mouse Y"] = y;
        }

        internal static void EndFrame()
        {
            last.Clear();
            last.UnionWith(held);
            mouse.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
        }
    }

    /// <summary>Kept in the file named by UNITY_PLAYERPREFS, else in the user's application data.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static readonly System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Unity keeps PlayerPrefs in a platform store such as the registry; here they are a text
        /// file of key=value lines.
        /// </summary>
        static string File => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ??
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CaveGame", "playerprefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (System.IO.File.Exists(File))
                foreach (var line in System.IO.File.ReadAllLines(File))
                    values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) ? float.Parse(v, invariant) : 0f;
        public static void SetFloat(string key, float value) => values[key] = value.ToString(invariant);
        public static void SetInt(string key, int value) => values[key] = value.ToString(invariant);
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(File)));
            System.IO.File.WriteAllLines(File, values.Select(v => v.Key + "=" + v.Value));
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        /// <summary>
        /// Only sets the flag that the host checks, and nothing is saved, unlike Unity, which
        /// writes PlayerPrefs to disk on quit.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class SelectionBase : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the old scene's objects go, the builder makes the new one.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
