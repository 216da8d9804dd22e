// Stand-in for the Unity engine's player loop, which can't run here. Engine is the host's handle:
// it builds scenes and prefabs in code, steps fixed 1/60 s frames (physics and triggers,
// Start, Update, coroutines and Invoke, OnGUI, end of frame, Destroy, level loads), takes the
// host's touches, keys and screen size, and quits. Script messages are called by name, private
// ones too, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        static List<GameObject> scene = new List<GameObject>();
        static List<GameObject> building;
        static bool buildingPrefab;
        static Action<int> levelLoader;
        static int pendingLevel = -1;
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Where the log goes; the console unless a test listens.</summary>
        public static Action<string> log = Console.WriteLine;
        static int frameCount;

        /// <summary>An empty world: no objects, prefabs, input, time or loaded PlayerPrefs.</summary>
        public static void NewWorld(string _dataPath, int _width = 1024, int _height = 768, float _dpi = 132)
        {
            foreach (GameObject go in scene.ToList())
            {
                DestroyNow(go);
            }
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            prefabs.Clear();
            levelLoader = null;
            pendingLevel = -1;
            frameCount = 0;
            Time.time = 0;
            Application.persistentDataPath = _dataPath;
            Application.loadedLevel = 0;
            PlayerPrefs.Reload();
            SetScreen(_width, _height, _dpi);
            SetInput(new Touch[0]);
            GUI.BeginFrame();
            GUI.EndFrame();
            Social.Active = new SocialPlatforms.Local();
            GooglePlayGames.PlayGamesPlatform.signInFails = false;
            GooglePlayGames.PlayGamesPlatform.instance = null;
        }

        public static void SetScreen(int _width, int _height, float _dpi)
        {
            Screen.width = _width;
            Screen.height = _height;
            Screen.dpi = _dpi;
        }

        public static void SetInput(Touch[] _touches, params KeyCode[] _keys)
        {
            Input.touches = _touches;
            Input.keys = new HashSet<KeyCode>(_keys);
        }

        /// <summary>Builds a scene in code; Awake runs once the whole scene stands.</summary>
        public static void BuildScene(Action _build)
        {
            building = new List<GameObject>();
            _build();
            List<GameObject> built = building;
            building = null;
            foreach (GameObject go in built)
            {
                AwakeAll(go);
            }
        }

        /// <summary>Builds a prefab: kept out of the scene, no messages, found by Resources.Load.</summary>
        public static GameObject Prefab(string _name, Func<GameObject> _build)
        {
            buildingPrefab = true;
            GameObject root = _build();
            buildingPrefab = false;
            prefabs[_name] = root;
            return root;
        }

        public static void RegisterLevelLoader(Action<int> _loader)
        {
            levelLoader = _loader;
        }

        internal static void Register(GameObject _go)
        {
            if (buildingPrefab)
            {
                _go.isPrefab = true;
                return;
            }
            scene.Add(_go);
            if (building != null)
            {
                building.Add(_go);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return scene.Where(go => !go.destroyed).ToList();
        }

        internal static void Added(Component _c)
        {
            if (building == null && !_c.go.isPrefab)
            {
                AwakeAll(_c.go);
            }
        }

        /// <summary>
        /// This method sends only Awake, to scripts that just became active, and on deactivation it
        /// only drops coroutines; unlike Unity, it sends no OnEnable or OnDisable.
        /// </summary>
        internal static void ActivationChanged(GameObject _go)
        {
            foreach (Transform t in _go.transform.SelfAndDescendants())
            {
                if (t.gameObject.activeInHierarchy)
                {
                    AwakeAll(t.gameObject);
                }
                else
                {
                    coroutines.RemoveAll(c => c.owner.go == t.gameObject);
                }
            }
        }

        static void AwakeAll(GameObject _go)
        {
            if (_go.isPrefab || !_go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour mb in _go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
            }
        }

        internal static Object Clone(Object _original)
        {
            GameObject source = _original is Component ? ((Component)_original).gameObject : (GameObject)_original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneHierarchy(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            foreach (Transform t in clone.transform.SelfAndDescendants())
            {
                AwakeAll(t.gameObject);
            }
            return map[_original];
        }

        static GameObject CloneHierarchy(GameObject _source, Transform _parent, Dictionary<Object, Object> _map)
        {
            GameObject clone = new GameObject(_source.name);
            clone.tag = _source.tag;
            clone.activeSelfFlag = _source.activeSelfFlag;
            _map[_source] = clone;
            _map[_source.transform] = clone.transform;
            foreach (Component c in _source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                clone.Attach(copy);
                _map[c] = copy;
            }
            clone.transform.parent = _parent;
            clone.transform.localPosition = _source.transform.localPosition;
            clone.transform.localRotation = _source.transform.localRotation;
            clone.transform.localScale = _source.transform.localScale;
            foreach (Transform child in _source.transform.children)
            {
                CloneHierarchy(child.gameObject, clone.transform, _map);
            }
            return clone;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields of scripts,
        /// every field of the stand-in's own components; references into the copied hierarchy
        /// point at the copies.</summary>
        static void CopyFields(Component _from, Component _to, Dictionary<Object, Object> _map)
        {
            if (_from is Behaviour)
            {
                ((Behaviour)_to).enabled = ((Behaviour)_from).enabled;
            }
            for (Type t = _from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    object value = f.GetValue(_from);
                    Object mapped;
                    if (value is Object && _map.TryGetValue((Object)value, out mapped))
                    {
                        value = mapped;
                    }
                    else if (value is Material)
                    {
                        // A Material from outside the copied hierarchy becomes a new Material
                        // carrying only its color, where Unity's Instantiate keeps the reference
                        // to the same material.
                        value = new Material { color = ((Material)value).color };
                    }
                    // Arrays, lists and other plain objects are copied by reference, so original
                    // and copy share them, whereas Unity's serialization gives the copy its own.
                    f.SetValue(_to, value);
                }
            }
        }

        /// <summary>Calls a message method by name, public or not; null when the script has none.</summary>
        internal static object Send(MonoBehaviour _target, string _method, params object[] _args)
        {
            Type type = _target.GetType();
            string key = type.FullName + "." + _method;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == _method && x.GetParameters().Length <= 1);
                }
                methods[key] = m;
            }
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(_target, m.GetParameters().Length == 0 ? null : _args);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception reaches the host and ends the frame there, unlike Unity,
                // which logs an exception from a message and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        static void Broadcast(string _method, params object[] _args)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                Send(mb, _method, _args);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .OfType<MonoBehaviour>().Where(mb => mb.enabled && !mb.destroyed).ToList();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            Coroutine c = new Coroutine { owner = _owner };
            c.stack.Push(_routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        /// <summary>Runs a coroutine up to its next yield and notes what it waits for.</summary>
        static void Resume(Coroutine _c)
        {
            while (_c.stack.Count > 0)
            {
                IEnumerator top = _c.stack.Peek();
                if (!top.MoveNext())
                {
                    _c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    _c.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                _c.waitFor = top.Current;
                _c.yieldFrame = frameCount;
                WaitForSeconds seconds = top.Current as WaitForSeconds;
                _c.resumeTime = seconds == null ? 0 : Time.time + seconds.seconds;
                return;
            }
            _c.done = true;
            coroutines.Remove(_c);
        }

        static void ResumeAll(Func<Coroutine, bool> _ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c))
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (c.yieldFrame < frameCount || c.waitFor is WaitForEndOfFrame)
                {
                    if (_ready(c))
                    {
                        Resume(c);
                    }
                }
            }
        }

        /// <summary>One frame of 1/60 s with the touches and keys that the host set.</summary>
        public static void Step()
        {
            frameCount++;
            Time.time = frameCount * Time.deltaTime;

            // Runs one physics step per frame and sends no FixedUpdate message, where Unity calls
            // FixedUpdate on its own fixed timestep, 0.02 s by default, zero or more times a
            // frame.
            Physics.Step();
            ResumeAll(c => c.waitFor is WaitForFixedUpdate);

            List<MonoBehaviour> toStart;
            while ((toStart = Behaviours().Where(mb => !mb.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour mb in toStart)
                {
                    mb.started = true;
                    IEnumerator routine = Send(mb, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }

            // LateUpdate is never sent in this loop, unlike Unity, which calls it on every enabled
            // script after Update and the coroutines.
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.destroyed && mb.started)
                {
                    Send(mb, "Update");
                }
            }
            // Apart from the fixed-update and end-of-frame waits, only null, a WaitForSeconds that
            // is due or a finished Coroutine resumes here; any other yielded value, such as 0,
            // leaves the coroutine waiting for good, whereas Unity resumes it next frame as it
            // does null.
            ResumeAll(c => c.waitFor == null || (c.waitFor is WaitForSeconds && Time.time >= c.resumeTime) || (c.waitFor is Coroutine && ((Coroutine)c.waitFor).done));
            foreach (Invocation inv in invokes.Where(i => Time.time >= i.time - 1e-4f).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed)
                {
                    Send(inv.owner, inv.method);
                }
            }

            GUI.BeginFrame();
            Broadcast("OnGUI");
            GUI.EndFrame();
            ResumeAll(c => c.waitFor is WaitForEndOfFrame);

            DestroyQueued();
            if (pendingLevel >= 0)
            {
                LoadPendingLevel();
            }
        }

        public static void Steps(int _frames)
        {
            for (int i = 0; i < _frames; i++)
            {
                Step();
            }
        }

        static void DestroyQueued()
        {
            foreach (Object o in destroyQueue.ToList())
            {
                DestroyNow(o);
            }
            destroyQueue.Clear();
        }

        /// <summary>
        /// This method sends no OnDestroy to the destroyed scripts, which Unity would call.
        /// </summary>
        static void DestroyNow(Object _o)
        {
            if (_o is Component)
            {
                Component c = (Component)_o;
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)_o;
            foreach (Transform t in go.transform.SelfAndDescendants().Reverse())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components)
                {
                    c.destroyed = true;
                }
                scene.Remove(t.gameObject);
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static void LoadLevel(int _level)
        {
            pendingLevel = _level;
        }

        static void LoadPendingLevel()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (GameObject go in SceneObjects().Where(go => go.transform.parent == null && !go.kept))
            {
                DestroyNow(go);
            }
            Application.loadedLevel = level;
            BuildScene(() => levelLoader(level));
            Broadcast("OnLevelWasLoaded", level);
        }

        /// <summary>Quits the game: OnApplicationQuit on every script, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForFixedUpdate
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, and Step advances Time.time by exactly that, while Unity's values
        /// follow the measured frame time.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object _message) { Engine.log(_message == null ? "Null" : _message.ToString()); }
        /// <summary>
        /// Warnings and errors go to the same log as plain messages with a text prefix, where Unity
        /// keeps them as separate log types.
        /// </summary>
        public static void LogWarning(object _message) { Log("Warning: " + _message); }
        public static void LogError(object _message) { Log("Error: " + _message); }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer
    }

    public static class Application
    {
        /// <summary>
        /// Setting this changes nothing here, since Step always advances one 1/60 s frame, whereas
        /// Unity uses it to pace frames.
        /// </summary>
        public static int targetFrameRate;
        public static int loadedLevel { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        /// <summary>
        /// Always LinuxPlayer, whatever the host runs on, while Unity reports the actual platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void LoadLevel(int _level)
        {
            Engine.LoadLevel(_level);
        }
    }

    public static class Resources
    {
        public static Object Load(string _name)
        {
            Object prefab;
            return Engine.prefabs.TryGetValue(_name, out prefab) ? prefab : null;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static float dpi { get; internal set; }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }
}
