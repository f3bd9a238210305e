// Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement and
// UnityEngine.Serialization), written from the game's own calls: only the members that src/ and example/
// use. There is no renderer, physics or audio device: a frame calls the scripts' Start and Update and steps
// their coroutines, and sounds, logs and opened addresses are printed. Engine is this stand-in's own
// host API, through which the example does the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The stand-in's host: the loaded scene's objects, the registered scenes, frames and coroutines.</summary>
    public static class Engine
    {
        const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextHeld = new HashSet<KeyCode>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        /// <summary>Registers a scene builder; the build index is the order of registration.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Holds a key down for the next frame.</summary>
        public static void HoldKey(KeyCode key)
        {
            nextHeld.Add(key);
        }

        /// <summary>Runs frames of FrameTime each for the given seconds; Time.timeScale scales what they count.</summary>
        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--)
            {
                Frame();
            }
        }

        /// <summary>Empties the scene, kept objects too, and drops every coroutine.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Object.Destroy(go);
            }
            routines.Clear();
        }

        internal static void Load(int index)
        {
            // The load happens at once, inside the caller, unlike Unity, which finishes a scene
            // load on the next frame; old objects are gone and the new scene is built before
            // LoadLevel returns.
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.kept)
                {
                    Object.Destroy(go);
                }
            }
            scenes[index].Value();
        }

        internal static void Load(string name)
        {
            Load(scenes.FindIndex(s => s.Key == name));
        }

        static void Frame()
        {
            held = nextHeld;
            nextHeld = new HashSet<KeyCode>();
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    // Start runs here for every undestroyed component even when its object is
                    // inactive, unlike Unity, which waits until the object is active.
                    if (!c.started && !go.destroyed)
                    {
                        c.started = true;
                        Call(c, "Start");
                    }
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.destroyed && go.activeInHierarchy)
                    {
                        Call(c, "Update");
                    }
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                // Coroutines keep stepping while their object is inactive and stop only once it is
                // destroyed; Unity stops an object's coroutines when the object is deactivated.
                if (r.resumeAt <= Time.time && (r.owner.gameObject.destroyed || !Step(r)))
                {
                    routines.Remove(r);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r))
            {
                routines.Add(r);
            }
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended or thrown.</summary>
        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    return false;
                }
                WaitForSeconds wait = r.body.Current as WaitForSeconds;
                // Only WaitForSeconds delays a coroutine; any other yielded value, a nested
                // IEnumerator included, resumes it on the next frame, unlike Unity, which waits
                // for a nested routine to finish.
                r.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
                return true;
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
        }

        /// <summary>Calls a script's method by name, private or public, as the engine does; a missing one is skipped.</summary>
        internal static void Call(object target, string name, params object[] args)
        {
            string key = target.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                m = methods[key] = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies only the object's own components, each a shallow MemberwiseClone, and calls
            // Awake even on an inactive copy; Unity also clones the children and calls Awake only
            // on active objects.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = rotation;
            copy.transform.position = position;
            foreach (Component c in original.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.started = false;
                copy.Attach(clone);
            }
            foreach (Component c in copy.components.ToArray())
            {
                Engine.Call(c, "Awake");
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here, since a component throws an
            // InvalidCastException, and it leaves the scene at once; Unity also destroys
            // components and delays destruction to the end of the frame.
            GameObject go = (GameObject)obj;
            go.destroyed = true;
            Engine.objects.Remove(go);
        }

        /// <summary>Like the engine, keeps root objects only.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = ((GameObject)target).transform.parent == null;
        }

        /// <summary>The first component of type T on an active object of the scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
            {
                T c = go.GetComponent<T>();
                if (c != null && go.activeInHierarchy)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            activeSelf = true;
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            if (destroyed)
            {
                throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a required component first, then the new one, and calls its Awake at once.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.Call(c, "Awake");
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>The first object of the scene with that name that is active, itself and its parents.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.Call(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Positions only add up through parents; parent scale and rotation are ignored, unlike
            // Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform = value;
                position = world;
            }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (worldPositionStays)
            {
                parent = p;
            }
            else
            {
                parentTransform = p;
            }
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            // Returns the first camera found, unlike Unity, which looks for one tagged MainCamera.
            get { return Engine.objects.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip)
        {
            if (volume > 0)
            {
                Console.WriteLine("Sound: " + clip.name);
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    /// <summary>Only the Euler angles are kept: nothing here rotates.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public static class Time
    {
        /// <summary>Kept across scene loads.</summary>
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        /// <summary>Scaled game time since the start; WaitForSeconds counts it.</summary>
        public static float time { get; internal set; }
    }

    /// <summary>Kept in a plain text file in the working directory: read on first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            int eq = line.LastIndexOf('=');
                            values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            int value;
            Values.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(kv => kv.Key + "=" + kv.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>min inclusive, max exclusive; min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Engine.held.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string identifier { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }

        public static void LoadLevel(int index)
        {
            Engine.Load(index);
        }
    }

    public static class Handheld
    {
        /// <summary>There is no device: the call is printed.</summary>
        public static void Vibrate()
        {
            Console.WriteLine("Vibrate");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.Load(sceneName);
        }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }
}
