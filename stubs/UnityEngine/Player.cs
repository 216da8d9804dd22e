// Stand-in for Unity's player services: Input and Touch (set by the host each frame), GUI
// (immediate-mode buttons pressed by a touch that ends inside them; labels logged when they appear),
// PlayerPrefs (kept in a file under Application.persistentDataPath), and the renderer, animation
// and sound components, which keep their values or log what they would play: there is no renderer
// and no sound device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// These members are numbered 0, 1, 2 and on in order, not with the values of Unity's KeyCode,
    /// so an int cast to KeyCode gives a different key.
    /// </summary>
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space,
        Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Touch[] touches { get; internal set; }
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKey(KeyCode _key)
        {
            return keys.Contains(_key);
        }
    }

    public static class GUI
    {
        static HashSet<string> shown = new HashSet<string>();
        static HashSet<string> showing = new HashSet<string>();

        public static Color color = Color.white;

        internal static void BeginFrame()
        {
            showing = new HashSet<string>();
        }

        internal static void EndFrame()
        {
            shown = showing;
        }

        /// <summary>True when a touch ends inside the rectangle (GUI y runs from the top).</summary>
        public static bool Button(Rect _rect, string _text)
        {
            bool pressed = Input.touches.Any(t => t.phase == TouchPhase.Ended && _rect.Contains(new Vector2(t.position.x, Screen.height - t.position.y)));
            if (pressed)
            {
                Debug.Log("[button] " + _text);
            }
            return pressed;
        }

        public static void Label(Rect _rect, string _text)
        {
            showing.Add(_text);
            if (!shown.Contains(_text))
            {
                Debug.Log("[label] " + _text);
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Reload()
        {
            values = null;
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string _key) { return Values.ContainsKey(_key); }
        public static void SetInt(string _key, int _value) { Values[_key] = _value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string _key, string _value) { Values[_key] = _value; }
        public static string GetString(string _key, string _default = "") { return HasKey(_key) ? Values[_key] : _default; }
        public static void DeleteKey(string _key) { Values.Remove(_key); }
        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string _key, int _default = 0)
        {
            int value;
            // The stored text is parsed whichever setter wrote it, so a SetString value that reads
            // as a number comes back as an int, unlike Unity, which keeps each key's type and
            // returns the default.
            return HasKey(_key) && int.TryParse(Values[_key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : _default;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
    }

    public class Animation : Component
    {
        public void Play(string _clip) { Debug.Log("[animation] " + name + " plays " + _clip); }
        public void Stop(string _clip) { Debug.Log("[animation] " + name + " stops " + _clip); }
        public void Rewind(string _clip) { Debug.Log("[animation] " + name + " rewinds " + _clip); }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip _clip, Vector3 _position, float _volume)
        {
            Debug.Log("[sound] " + _clip.name + " at " + _position + ", volume " + _volume.ToString("F2", CultureInfo.InvariantCulture));
        }
    }
}
