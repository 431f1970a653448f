// Stand-in for the Unity engine's runtime (UnityEngine: Object, GameObject, Component, MonoBehaviour,
// coroutines, Time, Input, Screen, PlayerPrefs, Application, Debug, AndroidJavaClass). Unity is not
// rebuilt: this is just enough of a scene, a frame loop and the scripts' lifecycle for the game's
// scripts to run. The host builds the scenes and drives Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The frame loop and the scene's bookkeeping; Unity's player does this work.</summary>
    public static class Engine
    {
        /// <summary>Where logs, texts, URLs and the stand-ins' messages go.</summary>
        public static TextWriter Out = Console.Out;
        internal static List<GameObject> objects = new List<GameObject>();
        /// <summary>Every object in the scene, active or not; prefabs left out.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.prefab).ToList(); } }
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        static List<Object> doomed = new List<Object>();
        static int loading;
        /// <summary>Tween replacements hook in here; they run once a frame after Update.</summary>
        public static event Action Tick;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static void Print(string line) { if (Out != null) Out.WriteLine(line); }

        /// <summary>Empties the scene, prefs, time and input, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear(); components.Clear(); routines.Clear(); doomed.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0; Time.timeScale = 1; Time.frameCount = 0;
            Input.Set(false, false, false, Vector3.zero);
            Input.key = null;
            AudioListener.volume = 1;
        }

        /// <summary>Builds a scene; Awake and OnEnable run once all of it exists, as on a scene load.</summary>
        public static void Load(Action build)
        {
            loading++;
            int first = components.Count;
            try { build(); }
            finally { loading--; }
            if (loading == 0) Wake(components.Skip(first).ToList());
        }

        /// <summary>Keeps a built object out of the scene until it is instantiated.</summary>
        public static void MakePrefab(GameObject go) { go.isPrefab = true; }

        internal static void Added(Component c)
        {
            components.Add(c);
            if (loading == 0) Wake(new List<Component> { c });
        }

        internal static void Wake(List<Component> list)
        {
            foreach (var m in list.OfType<MonoBehaviour>().Where(m => m.Live && !m.awoken).ToList())
            {
                m.awoken = true;
                m.Call("Awake");
            }
            foreach (var m in list.OfType<MonoBehaviour>().Where(m => m.Live && m.enabled).ToList())
                m.Call("OnEnable");
        }

        /// <summary>Sends a message to every live script, as Unity does for OnApplicationPause.</summary>
        public static void Broadcast(string method, object arg)
        {
            foreach (var m in components.OfType<MonoBehaviour>().Where(m => m.Live).ToList()) m.Call(method, arg);
        }

        /// <summary>One frame of dt seconds of real time.</summary>
        public static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            var live = components.OfType<MonoBehaviour>().ToList();
            foreach (var m in live.Where(m => m.Live && m.enabled && !m.started))
            {
                m.started = true;
                m.Call("Start");
            }
            // FixedUpdate runs once per frame here, after Start and with the frame's own
            // deltaTime, whereas Unity runs it zero or more times per frame on a fixed timestep.
            foreach (var m in live.Where(m => m.Live && m.enabled && m.started)) m.Call("FixedUpdate");
            foreach (var c in components.Where(c => c.Live).ToList()) c.Step(Time.deltaTime, dt);
            foreach (var m in live.Where(m => m.Live && m.enabled && m.started)) m.Call("Update");
            if (Tick != null) Tick();
            RunRoutines(false);
            RunRoutines(true);
            Input.key = null;
            // Destroyed objects are only marked and unlinked here, and neither OnDisable nor
            // OnDestroy is called, unlike Unity, which calls both before an object goes.
            foreach (var o in doomed) o.Die();
            doomed.Clear();
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (r.done || !r.owner.Live) { r.done = true; continue; }
                if (r.endOfFrame != endOfFrame || r.wakeAt > Time.time || (!endOfFrame && r.frame == Time.frameCount)) continue;
                r.Step();
            }
            routines.RemoveAll(r => r.done);
        }

        internal static void Doom(Object o) { if (o != null && !doomed.Contains(o)) doomed.Add(o); }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Alive { get { return !destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || !a.Alive, bn = (object)b == null || !b.Alive;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal virtual void Die() { destroyed = true; }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object o) { Engine.Doom(o); }

        /// <summary>A deep copy of a GameObject and its children; references inside point into the copy.</summary>
        public static Object Instantiate(Object original)
        {
            var go = original as GameObject;
            // Only a GameObject can be copied in this stub, while Unity also instantiates a
            // component by copying its GameObject and returning the matching component.
            if (go == null) throw new ArgumentException("only GameObjects are instantiated here");
            var map = new Dictionary<Object, Object>();
            var copy = go.Copy(null, map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is MonoBehaviour m) m.Remap(map);
            if (copy.activeInHierarchy)
                Engine.Wake(map.Values.OfType<Component>().ToList());
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.components.OfType<T>().FirstOrDefault(c => ((Component)(Object)c).Live);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, isPrefab;
        internal bool prefab { get { return isPrefab || (transform.parent != null && transform.parent.gameObject.prefab); } }
        internal List<Component> parts = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && Alive && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            // Deactivating calls no OnDisable here, unlike Unity, which calls it on every script
            // of the subtree that goes inactive.
            active = value;
            if (!was && activeInHierarchy) Engine.Wake(Subtree().SelectMany(g => g.parts).ToList());
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var c in transform.children.ToList())
                foreach (var g in c.gameObject.Subtree()) yield return g;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.Attach(this);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return parts.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even when the object is inactive, whereas
            // Unity's GetComponentInChildren returns components only from active GameObjects.
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (var c in transform.children)
                if (c.gameObject.activeSelf)
                {
                    T found = c.gameObject.GetComponentInChildren<T>();
                    if (found != null) return found;
                }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.parts.OfType<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            // The name is matched whole, so a path with slashes finds nothing here, while Unity's
            // Find also walks such paths down the hierarchy.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Calls the named method, private ones too, on every script of this object.</summary>
        public void SendMessage(string method, object arg = null)
        {
            // When no script has the method, nothing happens here, whereas Unity by default logs
            // an error when a message finds no receiver.
            foreach (var m in parts.OfType<MonoBehaviour>().ToList()) m.Call(method, arg);
        }

        internal override void Die()
        {
            foreach (var g in Subtree().ToList())
            {
                g.destroyed = true;
                foreach (var c in g.parts) c.destroyed = true;
                Engine.objects.Remove(g);
            }
            Engine.components.RemoveAll(c => c.destroyed);
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(name) { tag = tag, layer = layer, active = active };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.CopyPose(transform, parent);
            foreach (var c in parts.Where(c => !(c is Transform)))
            {
                var k = c.Clone();
                k.Attach(go);
                Engine.components.Add(k);
                map[c] = k;
            }
            foreach (var c in transform.children) c.gameObject.Copy(go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } }
        internal override bool Alive { get { return !destroyed && (object)owner != null && owner.Alive; } }
        internal bool Live { get { return Alive && owner.activeInHierarchy; } }

        internal void Attach(GameObject go) { owner = go; go.parts.Add(this); }
        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
        /// <summary>Engine work each frame: physics, audio time.</summary>
        internal virtual void Step(float scaled, float real) { }

        internal override void Die()
        {
            destroyed = true;
            owner.parts.Remove(this);
            Engine.components.Remove(this);
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls neither OnEnable nor OnDisable, whereas Unity's
        /// enabled property calls them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal override Component Clone()
        {
            var m = (MonoBehaviour)base.Clone();
            m.awoken = m.started = false;
            return m;
        }

        /// <summary>Calls a method by name as Unity's messages do: private ones too, with or without the argument.</summary>
        internal void Call(string method, object arg = null)
        {
            var key = (GetType(), method);
            MethodInfo mi;
            if (!methods.TryGetValue(key, out mi))
            {
                for (Type t = GetType(); mi == null && t != null; t = t.BaseType)
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                methods[key] = mi;
            }
            if (mi == null) return;
            var ps = mi.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { arg is IConvertible && ps[0].ParameterType.IsPrimitive ? Convert.ChangeType(arg, ps[0].ParameterType) : arg };
            try { mi.Invoke(this, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>Points the copy's references to objects inside the copied tree at their copies.</summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (v is Object o && map.ContainsKey(o)) f.SetValue(this, map[o]);
                    else if (v is Object[] arr && arr.Any(e => e is Object && map.ContainsKey(e)))
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if ((object)copy[i] != null && map.ContainsKey(copy[i])) copy[i] = map[copy[i]];
                        f.SetValue(this, copy);
                    }
                }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Coroutine { owner = this, body = routine };
            Engine.routines.Add(r);
            r.Step();
            return r;
        }

        public void StopAllCoroutines()
        {
            foreach (var r in Engine.routines.Where(r => ReferenceEquals(r.owner, this))) r.done = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal bool done, endOfFrame;
        internal float wakeAt;
        internal int frame;

        internal void Step()
        {
            if (!body.MoveNext()) { done = true; return; }
            var wait = body.Current as WaitForSeconds;
            endOfFrame = body.Current is WaitForEndOfFrame;
            wakeAt = wait != null ? Time.time + wait.seconds : 0;
            frame = Time.frameCount;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// Equals deltaTime in this stub, while Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    public enum KeyCode { None, H }

    /// <summary>Mouse and keys; the host sets them for each frame.</summary>
    public static class Input
    {
        static bool down, held, up;
        internal static KeyCode? key;
        public static Vector3 mousePosition;
        public static void Set(bool down, bool held, bool up, Vector3 position)
        {
            Input.down = down; Input.held = held; Input.up = up; mousePosition = position;
        }
        /// <summary>Presses a key for the next frame: it goes down and up in that frame.</summary>
        public static void Press(KeyCode k) { key = k; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
        public static bool GetMouseButton(int b) { return b == 0 && held; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
        public static bool GetKeyDown(KeyCode k) { return key == k; }
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
    }

    /// <summary>Kept in memory; the host loads and saves them in a file of key=value lines.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        /// <summary>
        /// Forgetting the file here means a later Save writes nothing until Load is called again,
        /// while Unity's DeleteAll only removes the keys.
        /// </summary>
        public static void DeleteAll() { values.Clear(); file = null; }
        public static void Load(string path)
        {
            values.Clear();
            file = path;
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }
        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// Only prints the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("open " + url); }
        /// <summary>Runs the scene builder that the host registered under this name.</summary>
        public static void LoadLevelAdditive(string scene) { Engine.Load(Engine.Scenes[scene]); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log " + message); }
        public static void LogWarning(object message) { Engine.Print("warning " + message); }
        public static void LogError(object message) { Engine.Print("error " + message); }
    }

    /// <summary>There is no Android device here: a static call prints the Java class and method.</summary>
    public class AndroidJavaClass : IDisposable
    {
        string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string method, params object[] args) { Engine.Print("android " + className + "." + method + "()"); }
        public void Dispose() { }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Placeholder, so that the scripts' using lines stay.</summary>
    public class Graphic { }
}
