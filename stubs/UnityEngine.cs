// Stand-in for the Unity engine, which is not here. It holds only the members that the game's
// scripts, the example and the tests call, and the frame the engine runs: Awake, Start, Update,
// Time and end-of-frame Destroy. No rendering and no physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

    public class Object {
        public string name;

        // The copy is a new object with the original's name and no components.
        public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
            // The rotation is ignored and no children are copied, unlike Unity, which copies the
            // whole hierarchy and applies the rotation.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            return copy;
        }

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy (GameObject obj) {
            Engine.doomed.Add(obj);
        }

        public static T FindObjectOfType<T> () where T : Object {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T> () where T : Object {
            // Objects are filtered only by their own active flag, and GameObjects themselves are
            // never returned. Unity skips objects under an inactive parent and does return
            // GameObjects for FindObjectsOfType<GameObject>.
            return Engine.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object {
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject (string name = "New Game Object") {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public void SetActive (bool value) {
            // Only the flag changes. Unlike Unity, no OnEnable or OnDisable is sent.
            activeSelf = value;
        }

        public T AddComponent<T> () where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) {
                Engine.fresh.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T> () where T : Component {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T> () where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
    }

    public class Transform : Component {
        /// <summary>
        /// A child's position does not move with its parent, unlike Unity, where a child's world
        /// position follows the parent.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild (int index) {
            return children[index];
        }
    }

    public class Material {
        public Color color = Color.white;

        public void SetColor (string name, Color value) {
            // Any property name other than _Color is ignored, unlike Unity, which stores it.
            if (name == "_Color") {
                color = value;
            }
        }
    }

    // Each renderer has its own material.
    public class Renderer : Component {
        public bool enabled = true;

        public Material material { get; } = new Material();
    }

    public class LineRenderer : Renderer {
        public bool useWorldSpace = true;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        Vector3[] positions = new Vector3[0];

        public int positionCount {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition (int index, Vector3 position) {
            positions[index] = position;
        }

        public Vector3 GetPosition (int index) {
            return positions[index];
        }
    }

    public class Rigidbody : Component {
        public bool isKinematic;
    }

    public class Collider : Component {
        public bool enabled = true;
    }

    public struct Color {
        public float r, g, b, a;

        public Color (float r, float g, float b, float a = 1f) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3 (float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
    }

    public struct Quaternion {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random {
        static readonly System.Random generator = new System.Random();

        public static int Range (int minInclusive, int maxExclusive) {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Mathf {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static float Sin (float f) {
            return (float)Math.Sin(f);
        }

        public static float Cos (float f) {
            return (float)Math.Cos(f);
        }

        public static int Clamp (int value, int min, int max) {
            return Math.Clamp(value, min, max);
        }
    }

    public struct LayerMask {
        // Unity's built-in layers; the project's own are set by the start, as its Tag Manager holds them.
        public static readonly string[] layerNames = new string[32];

        static LayerMask () {
            new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.CopyTo(layerNames, 0);
        }

        public static int NameToLayer (string layerName) {
            return Array.IndexOf(layerNames, layerName);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt (string key) {
            return ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt (string key, int value) {
            ints[key] = value;
        }
    }

    public static class Debug {
        public static void Log (object message) {
            Console.WriteLine(message);
        }
    }

    public static class Social {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore (long score, string board, Action<bool> callback) {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }

    /// <summary>
    /// The engine's player loop, as the start drives it: one scene, run a frame at a time.
    /// </summary>
    public static class Engine {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();

        // An empty scene, the clock at zero and nothing saved.
        public static void Reset () {
            scene.Clear();
            fresh.Clear();
            doomed.Clear();
            Time.time = 0f;
            PlayerPrefs.ints.Clear();
        }

        // New behaviours of active objects get Awake, then Start; then every enabled one gets
        // Update; then what was destroyed leaves the scene.
        public static void Frame (float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // In this stub Awake waits for the next Frame, while Unity calls it as soon as the
            // component is added to an active object. Start is also given to disabled behaviours
            // here, which Unity holds back until they are enabled.
            MonoBehaviour[] starting = fresh.Where(b => b.gameObject.activeSelf).ToArray();
            fresh.RemoveAll(starting.Contains);
            foreach (MonoBehaviour b in starting) {
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in starting) {
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
                if (b.enabled && !fresh.Contains(b)) {
                    Call(b, "Update");
                }
            }
            foreach (GameObject g in doomed) {
                g.transform.parent = null;
                Remove(g);
            }
            doomed.Clear();
        }

        static void Remove (GameObject g) {
            scene.Remove(g);
            fresh.RemoveAll(b => b.gameObject == g);
            for (int i = 0; i < g.transform.childCount; i++) {
                Remove(g.transform.GetChild(i).gameObject);
            }
        }

        static void Call (MonoBehaviour b, string message) {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            b.GetType().GetMethod(message, flags, Type.EmptyTypes)?.Invoke(b, null);
        }
    }
}

namespace UnityEngine.SocialPlatforms {

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportScore (long score, string board, Action<bool> callback);
        void ReportProgress (string achievementID, double progress, Action<bool> callback);
    }

    public interface ILocalUser {
        bool authenticated { get; }
    }
}

namespace UnityEngine.SceneManagement {

    // KulkaDestroy names this namespace and uses nothing in it.
    public static class SceneManager {
    }
}
