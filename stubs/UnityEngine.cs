// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, plus the
// frame step (Engine) that a host drives in the engine's place. No physics and no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene: Awake for the loaded objects, then frames of Start, Update and coroutines.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// True from a scene load until Application.Quit.
        /// </summary>
        public static bool running { get; internal set; }

        /// <summary>
        /// Drops every object, lets build make the scene and its fields, then sends Awake to each
        /// behaviour. Behaviours made after this get Awake at once.
        /// </summary>
        public static void LoadScene(Action build)
        {
            Object.all.ForEach(o => o.destroyed = true);
            Object.all.Clear();
            Time.frameCount = 0;
            running = false;
            build();
            running = true;
            foreach (MonoBehaviour b in Object.all.OfType<MonoBehaviour>().ToArray())
            {
                b.Send("Awake");
            }
        }

        /// <summary>
        /// One frame: time moves on a step, each enabled behaviour on an active object gets Start
        /// once and then Update, the waiting coroutines resume, and the frame's input is cleared.
        /// </summary>
        public static void Step()
        {
            Time.frameCount++;
            MonoBehaviour[] behaviours = Object.all.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                // Only the object's own flag counts here, so a behaviour under an inactive parent
                // still gets Start and Update, unlike Unity, which needs the object active in the
                // hierarchy.
                if (running && b && b.enabled && b.gameObject.activeSelf)
                {
                    if (!b.started)
                    {
                        b.started = true;
                        b.Send("Start");
                    }
                    b.Send("Update");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                // Coroutines resume even on inactive objects, unlike Unity, where deactivating a
                // GameObject stops its coroutines.
                if (running && b)
                {
                    b.ResumeCoroutines();
                }
            }
            Input.touches = new Touch[0];
            Input.keyUp = KeyCode.None;
            Input.mouseUp = false;
        }
    }

    public class Object
    {
        internal static readonly List<Object> all = new List<Object>();
        internal bool destroyed;
        public string name;

        public Object()
        {
            all.Add(this);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Inactive objects and their components are found too, unlike Unity's
            // FindObjectOfType, which skips them.
            return all.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Destroys the object; a GameObject takes its components and children with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject g = obj as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform)
                {
                    Destroy(child.gameObject);
                }
                g.transform.parent = null;
                g.components.ForEach(c => Destroy(c));
            }
            // The object goes at once, unlike Unity, which destroys it at the end of the frame;
            // from here on it tests false and equals null.
            obj.destroyed = true;
            all.Remove(obj);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour b = component as MonoBehaviour;
            // Awake comes at once even on an inactive object, unlike Unity, which waits until the
            // object is activated.
            if (Engine.running && b != null)
            {
                b.Send("Awake");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public static GameObject Find(string name)
        {
            return all.OfType<GameObject>().FirstOrDefault(g => g.active && g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Each position stands alone and does not follow the parent, unlike Unity, where moving a
        /// parent moves its children.
        /// </summary>
        public Vector3 position;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent.children.Add(this);
                }
            }
        }

        /// <summary>
        /// The children as they are now, so a loop may destroy them.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: turning it on or off calls no OnEnable or OnDisable, unlike Unity, and
        /// SetActive calls neither.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private class Routine
        {
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        private readonly List<Routine> routines = new List<Routine>();
        internal bool started;

        internal void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }

        /// <summary>
        /// Runs the routine up to its first yield; it goes on in later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { body = routine };
            routines.Add(r);
            Resume(r);
        }

        /// <summary>
        /// Stops the routines that the iterator method of that name made.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            // Matches routines by the iterator method's name however they were started, unlike
            // Unity, whose string overload stops only routines started by name.
            routines.RemoveAll(r => r.body.GetType().Name.StartsWith("<" + methodName + ">"));
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        private void Resume(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = Time.frameCount;
            r.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
        }

        internal void ResumeCoroutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && r.frame < Time.frameCount && Time.time + 0.0001f >= r.resumeAt)
                {
                    Resume(r);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class Camera : Behaviour
    {
        public int cullingMask;

        public static Camera main
        {
            // The first camera of any kind, unlike Unity, which wants an enabled camera tagged
            // MainCamera.
            get { return FindObjectOfType<Camera>(); }
        }
    }

    public class Skybox : Behaviour
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(1, 1, 1, 1);
        /// <summary>
        /// Here the element's whole rectangle on the screen, in pixels.
        /// </summary>
        public Rect pixelInset;

        public bool HitTest(Vector2 screenPosition)
        {
            return pixelInset.Contains(screenPosition);
        }
    }

    public class GUIText : Behaviour
    {
        public string text;
        public int fontSize;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Prints what it plays instead of sounding.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Audio: " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("Audio: " + clip.name + " stopped");
        }

        public void PlayOneShot(AudioClip effect)
        {
            Debug.Log("Audio: " + effect.name + " (once)");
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
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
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

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            float f = maxDistanceDelta / distance;
            return new Vector3(current.x + dx * f, current.y + dy * f, current.z + dz * f);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static int Clamp(int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }

    /// <summary>
    /// A fixed step a frame, so time is the frame count times deltaTime.
    /// </summary>
    public static class Time
    {
        public static int frameCount;
        /// <summary>
        /// A fixed 0.02 seconds a frame, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime = 0.02f;

        public static float time
        {
            get { return frameCount * deltaTime; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Integers kept as key=value lines in a file, so they last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpaceShooter", "PlayerPrefs.txt");

        private static Dictionary<string, int> Load()
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, int>();
            }
            return File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, prefs.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        Android
    }

    public static class Application
    {
        public static NetworkReachability internetReachability
        {
            get
            {
                return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// The game is built for Android.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// Ends the player: the engine stops running frames.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application quit");
            Engine.running = false;
        }
    }

    public enum KeyCode
    {
        None,
        RightArrow,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// The host sets this frame's touches, key and mouse release; Engine.Step clears them.
    /// </summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static KeyCode keyUp;
        public static bool mouseUp;

        public static bool GetKeyUp(KeyCode key)
        {
            return keyUp == key;
        }

        public static bool GetMouseButtonUp(int button)
        {
            // Only button 0 can report a release here; Unity reports the other buttons too.
            return button == 0 && mouseUp;
        }
    }
}
