// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that the game's scripts
// call, so that they run under the host in example/. The frame loop that the engine runs is EngineLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // As in Unity: false for null and for a destroyed object.
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>
        /// Destroys at once, children included, whereas Unity's Destroy waits until the end of the
        /// frame.
        /// </summary>
        public static void Destroy(GameObject obj) => obj.DestroyTree();

        // Copies the object with its components and children under parent, and wakes the copy at once.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            int first = GameObject.all.Count;
            GameObject copy = original.CopyTo(parent);
            EngineLoop.Awaken(GameObject.all.Skip(first).ToList());
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag, so scripts first woken by it run Awake on the next RunFrame. Unity
        /// instead runs Awake and OnEnable at activation and OnDisable when an object is hidden.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Itself first, then its children.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // The first active object of that name, as in Unity.
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        internal GameObject CopyTo(Transform parent)
        {
            GameObject copy = new GameObject(name) { active = active };
            copy.transform.localScale = transform.localScale;
            copy.transform.SetParent(parent);
            foreach (Component component in components) copy.components.Add(component.CloneTo(copy));
            foreach (Transform child in transform.children.ToList()) child.gameObject.CopyTo(copy.transform);
            return copy;
        }

        internal void DestroyTree()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            all.Remove(this);
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal Component CloneTo(GameObject owner)
        {
            // Fields are copied as they are, so a reference to the original's own components or
            // children still points at the originals. Unity instead points such references at the
            // copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => EngineLoop.StartRoutine(this, routine);
        public void StopAllCoroutines() => EngineLoop.StopRoutines(this);
    }

    // Enumerates its children, as in Unity.
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    // There are no animation clips here: every state lasts stateLength seconds, which the scene may set.
    public class Animator : Component
    {
        public float speed = 1f;
        public float stateLength = 1f;
        /// <summary>
        /// Play, SetTrigger and SetBool do nothing here, so no state ever changes. In Unity they
        /// drive the animation state machine.
        /// </summary>
        public void Play(int stateNameHash) { }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = stateLength };
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public static class Time
    {
        // Already scaled by timeScale.
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    // Waits in scaled time, as Unity's does.
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        public static bool GetKeyDown(string name) => keysDown.Contains(name);
    }

    public static class Application
    {
        // The product version that the build sets.
        public static string version => typeof(Application).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
        // Ends the host's loop.
        public static void Quit() => EngineLoop.quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
    }
}
