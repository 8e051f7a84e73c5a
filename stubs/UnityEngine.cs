// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.U2D, UnityEngine.EventSystems,
// UnityEngine.Networking): only the members that src/ and example/ call, and a player loop that runs them
// as Unity does. No renderer, physics or editor. Devices (compass, camera) are values that the host sets;
// missing art is a blank asset carrying its name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        // Copies the object, its children and components with their public fields; references that point
        // inside the copied tree point at the copies.
        public static GameObject Instantiate(GameObject original, Transform parent) {
            // Unity also copies private fields marked SerializeField; here only public fields that
            // are not readonly are copied.
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            foreach (var pair in map) {
                if (!(pair.Key is Component from) || from is Transform) continue;
                foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    if (field.IsInitOnly) continue;
                    object value = field.GetValue(from);
                    field.SetValue(pair.Value, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                }
            }
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map) {
            var copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>
        /// Unity destroys the object at the end of the frame and can also destroy a single
        /// component; here a GameObject is detached and marked at once, and any other object is
        /// left as it is.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                go.transform.parent = null;
                foreach (Component c in go.GetComponentsInChildren<Component>(true)) c.destroyed = true;
                go.destroyed = true;
                PlayerLoop.objects.Remove(go);
            }
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            PlayerLoop.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type needed in require.types)
                    if (GetComponent(needed) == null) AddComponent(needed);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

        public IEnumerable<T> GetComponentsInChildren<T>(bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<T>();
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive)));
        }

        public static GameObject Find(string name) {
            return PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public int childCount => children.Count;
        public Transform GetChild(int index) { return children[index]; }

        public Transform parent {
            get { return parentTransform; }
            set {
                // Unity keeps the world position when the parent changes; here localPosition stays
                // as it was.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) {
            PlayerLoop.StartRoutine(InvokeAfter(methodName, time));
        }

        IEnumerator InvokeAfter(string methodName, float time) {
            yield return new WaitForSeconds(time);
            PlayerLoop.Call(this, methodName);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// The host's part: runs frames as Unity's player loop does. Reset starts a new scene.
    /// </summary>
    public static class PlayerLoop {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset() {
            objects.Clear();
            routines.Clear();
            Time.time = 0;
            Input.compass = new Compass();
        }

        // Runs frames of the given step: Awake for each newly active component, then Start, Update, the
        // waiting routines (Invoke, coroutines, tweens) and OnGUI.
        public static void RunFrames(int count, float step) {
            for (int frame = 0; frame < count; frame++) {
                Time.deltaTime = step;
                Time.time += step;
                // Unity calls Awake as soon as an active component is added or its object is
                // activated; here it waits for the next frame, so fields set right after
                // AddComponent are already in place when Awake runs.
                foreach (MonoBehaviour b in Live().Where(b => !b.awoken).ToList()) {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList()) {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) StartRoutine(routine);
                }
                foreach (MonoBehaviour b in Live().Where(b => b.started).ToList()) Call(b, "Update");
                foreach (var routine in routines.Where(r => Time.time > r.Value).ToList()) {
                    routines.Remove(routine);
                    Advance(routine.Key);
                }
                GUI.labels.Clear();
                foreach (MonoBehaviour b in Live().ToList()) Call(b, "OnGUI");
            }
        }

        static IEnumerable<MonoBehaviour> Live() {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        public static void StartRoutine(IEnumerator routine) { Advance(routine); }

        static void Advance(IEnumerator routine) {
            if (routine.MoveNext())
                routines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        internal static object Call(MonoBehaviour b, string methodName) {
            if (b.destroyed) return null;
            if (!methods.TryGetValue((b.GetType(), methodName), out MethodInfo method)) {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(b.GetType(), methodName)] = method;
            }
            return method?.Invoke(b, null);
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application {
        public static int targetFrameRate = -1;
    }

    public static class Screen {
        /// <summary>
        /// Fixed here; Unity reports the actual screen's width.
        /// </summary>
        public static int width = 1080;
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Kept in a small text file, a "key value" line each, so that a second start sees what the first saved.
    /// </summary>
    public static class PlayerPrefs {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        public static string path {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values() {
            return values ??= File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split(' ')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue = 0) {
            return Values().TryGetValue(key, out int value) ? value : defaultValue;
        }

        /// <summary>
        /// Unity writes to disk on Save or on quit; here every SetInt rewrites the file at once.
        /// </summary>
        public static void SetInt(string key, int value) {
            Values()[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + " " + p.Value));
        }
    }

    public static class Resources {
        /// <summary>
        /// Unity gives null where no asset exists at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }

    public class WebCamTexture : Texture {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : MonoBehaviour {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        // Clips have no length here: a one-shot plays until the next Stop.
        public void PlayOneShot(AudioClip clip) { isPlaying = clip != null; }
    }

    public class Compass {
        public bool enabled;
        public float trueHeading;
    }

    public static class Input {
        public static Compass compass = new Compass();
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public Vector3 normalized {
            get {
                float length = (float)Math.Sqrt(x * x + y * y + z * z);
                return length > 1e-5f ? new Vector3(x / length, y / length, z / length) : new Vector3(0, 0, 0);
            }
        }
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class GUIStyleState {
        public Color textColor;
    }

    public class GUIStyle {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI {
        /// <summary>The labels drawn in the last frame.</summary>
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }

    public class Mesh : Object {
        public Vector3[] vertices;
        public Vector3[] normals;
        public int[] triangles;
        // Bounds serve only the renderer and physics, which this stand-in doesn't have.
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    public class MeshRenderer : Component { }

    public class MeshCollider : Component {
        public Mesh sharedMesh;
    }
}

namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text = "";
    }

    public class Image : MonoBehaviour {
        public Sprite sprite;
    }

    public class RawImage : MonoBehaviour {
        public Texture texture;
    }

    public class Button : MonoBehaviour {
        public class ButtonClickedEvent {
            event Action listeners;
            public void AddListener(Action call) { listeners += call; }
            public void Invoke() { listeners?.Invoke(); }
        }

        // Listeners added at run time are not copied by Instantiate.
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.U2D {
    public class SpriteAtlas : Object {
        /// <summary>
        /// Unity gives null for a name the atlas doesn't hold.
        /// </summary>
        public Sprite GetSprite(string name) { return new Sprite { name = name }; }
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position;
        public Vector2 pressPosition;
    }

    public interface IDragHandler {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler {
        void OnEndDrag(PointerEventData eventData);
    }
}

// Only so that the scripts' using line compiles: nothing here goes on the network.
namespace UnityEngine.Networking {
    public class UnityWebRequest { }
}
