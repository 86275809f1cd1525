// A plain stand-in for the Unity engine: only the members that the game calls, and the player loop
// (Engine) that the example drives frame by frame. It draws nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// The components of type T on the objects that are active in the hierarchy, in the order made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            // The new component gets no Awake or OnEnable call here, unlike Unity, which calls
            // them at once on an active object.
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position and localPosition are separate fields that neither the parent nor SetParent
        /// updates, unlike Unity, where one follows from the other and the parent's transform.
        /// </summary>
        public Vector3 position, localPosition, eulerAngles;
        public Quaternion localRotation;
        public Transform parent { get; private set; }
        public void SetParent(Transform parent) => this.parent = parent;
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        private List<(IEnumerator routine, float wait)> routines = new List<(IEnumerator, float)>();
        internal bool started;

        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)call(methodName));
        public void StopAllCoroutines() => routines.Clear();
        internal object call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        /// <summary>
        /// Runs the routine to its first yield now; the frames step it on from there.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, routine.Current is WaitForSeconds wait ? wait.seconds : 0f));
        }

        internal void stepCoroutines(float deltaTime)
        {
            var due = routines;
            routines = new List<(IEnumerator, float)>();
            foreach (var (routine, wait) in due)
            {
                if (wait - deltaTime > 0)
                    routines.Add((routine, wait - deltaTime));
                else
                    StartCoroutine(routine);
            }
        }
    }

    /// <summary>
    /// The player loop: each active MonoBehaviour has its Start called before its first Update,
    /// then Update every frame, then its coroutines stepped. Clear empties the scene.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        public static void Clear() => objects = new List<GameObject>();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.call("Start");
                }
                behaviour.call("Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.stepCoroutines(deltaTime);
            Input.keys.Clear();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This gives the first active Camera regardless of tag, while Unity gives the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    /// <summary>
    /// Has no clips: each state runs the animation events that the scene gives it.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, Action> events = new Dictionary<string, Action>();

        public void Play(string stateName)
        {
            if (events.TryGetValue(stateName, out Action stateEvents))
                stateEvents();
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("sound: " + clip.name);
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f };
    }

    public enum KeyCode { Space, Escape }

    /// <summary>
    /// A key pressed is seen, down and up, for one frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Up is reported in the same frame as down, unlike Unity, where it comes in the frame the
        /// key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The result never reaches max, unlike Unity, whose float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// No art ships: each load is a blank placeholder named after its path.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// A path with no asset still gives an object here, while Unity gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => typeof(MonoBehaviour).IsAssignableFrom(typeof(T))
            ? throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + "'.")
            : JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// Kept as key=value lines in PlayerPrefs.txt in the working folder; what is set is written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        private static readonly Dictionary<string, string> unsaved = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => read().TryGetValue(key, out string value) ? value : defaultValue;
        /// <summary>
        /// This parses whatever string is stored, while Unity's GetInt reads only a value saved by
        /// SetInt.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int value) ? value : defaultValue;
        public static void SetString(string key, string value) => unsaved[key] = value;

        /// <summary>
        /// Nothing is written without this call, while Unity also writes prefs when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(path, read().Select(pref => pref.Key + "=" + pref.Value));
            unsaved.Clear();
        }

        private static Dictionary<string, string> read()
        {
            var prefs = new Dictionary<string, string>();
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                    prefs[line.Substring(0, equals)] = line.Substring(equals + 1);
            }
            foreach (var pref in unsaved)
                prefs[pref.Key] = pref.Value;
            return prefs;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }
    }
}
