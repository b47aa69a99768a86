// Stand-in for the Unity engine: the members that the game's scripts call, under Unity's names,
// and the least that the example needs to play the engine. It works in memory: no screen, sound
// or renderer.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the engine's state in memory, in static fields and lists that the caller sets and
    /// reads: GameObject.scene holds each object as it is made, Input and Time are set by hand, and
    /// coroutines move on only when AdvanceCoroutines is called with a frame length.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        /// <summary>
        /// Only records the name, while Unity loads that scene.
        /// </summary>
        public static void LoadLevel(string name) => loadedLevelName = name;
    }

    /// <summary>Typed values: a key read as another type than it was stored gives 0.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> values = new();
        public static int GetInt(string key) => values.GetValueOrDefault(key) is int v ? v : 0;
        public static float GetFloat(string key) => values.GetValueOrDefault(key) is float v ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool leftButtonDown;
        public static Touch[] touches = { };
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && leftButtonDown;
    }

    public static class Physics
    {
        /// <summary>Hits the first active collider whose box (position plus or minus half the scale) holds the ray's x and y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Unlike Unity's cast against collider shapes, this only tests the ray origin's x and
            // y against each box, ignoring direction and z.
            hitInfo = new RaycastHit { collider = GameObject.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider>()).FirstOrDefault(c => c != null && c.Holds(ray.origin)) };
            return hitInfo.collider != null;
        }
    }

    public class GameObject
    {
        /// <summary>The objects of the loaded scene, in the order they were made.</summary>
        public static readonly List<GameObject> scene = new();
        readonly List<Component> components = new();
        public string name, tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Calls the named method, public or not, on each script; one that returns IEnumerator is started as a coroutine.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToArray())
            {
                // A method that no script has is skipped silently, while Unity by default logs an
                // error when nothing receives the message.
                var method = script.Method(methodName);
                if (method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine)
                    script.StartCoroutine(routine);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position, localScale = new Vector3(1, 1, 1);
    }

    public class Collider : Component
    {
        internal bool Holds(Vector3 point) =>
            Math.Abs(point.x - transform.position.x) <= transform.localScale.x / 2 && Math.Abs(point.y - transform.position.y) <= transform.localScale.y / 2;
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.scene.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();
        /// <summary>
        /// Passes the screen position through unchanged as the origin, while Unity projects it
        /// through the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Component
    {
        public readonly List<AudioClip> played = new();
        /// <summary>
        /// Records the clip instead of playing it.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        class Routine { public string name; public IEnumerator body; public float wait; }
        readonly List<Routine> routines = new();

        internal MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        public void StartCoroutine(string methodName) => Begin(new Routine { name = methodName, body = (IEnumerator)Method(methodName).Invoke(this, null) });
        public void StartCoroutine(IEnumerator routine) => Begin(new Routine { body = routine });
        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);

        void Begin(Routine routine)
        {
            routines.Add(routine);
            Resume(routine);
        }

        /// <summary>Runs a coroutine to its next yield; it waits there for a WaitForSeconds, else for the next frame.</summary>
        void Resume(Routine routine)
        {
            if (routine.body.MoveNext())
                routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
            else
                routines.Remove(routine);
        }

        /// <summary>Resumes each coroutine whose wait has passed (but for float rounding) after a frame of the given length.</summary>
        public void AdvanceCoroutines(float seconds)
        {
            foreach (var routine in routines.ToArray())
                if ((routine.wait -= seconds) < 1e-4f)
                    Resume(routine);
        }
    }
}
