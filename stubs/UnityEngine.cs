// Stand-in for the Unity engine (UnityEngine): a frame loop at a fixed 0.02 s step that sends
// Awake, Start, FixedUpdate, Update and OnTriggerEnter by name, Invoke and coroutine timers, and a
// Transform hierarchy. No physics, no rendering. The host (example, tests) builds each scene with
// new GameObject and AddComponent, steps frames with Application.Run, presses keys with
// Input.Press and delivers triggers with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        float x, y, z, w;
        Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        internal Quaternion inverse => new Quaternion(-x, -y, -z, w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        // Unity's order: around Z, then X, then Y.
        internal static Quaternion Euler(Vector3 e) => Around(e.y, 0, 1, 0) * Around(e.x, 1, 0, 0) * Around(e.z, 0, 0, 1);

        static Quaternion Around(float degrees, float x, float y, float z)
        {
            double r = degrees * Math.PI / 360, s = Math.Sin(r);
            return new Quaternion((float)(x * s), (float)(y * s), (float)(z * s), (float)Math.Cos(r));
        }

        internal Vector3 eulerAngles => Transform.Wrap(new Vector3(
            Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)))));

        static float Degrees(double radians) => (float)(radians * 180 / Math.PI);
    }

    public struct Color
    {
        public float a;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        internal static int frame;
        /// <summary>
        /// Fixed at 0.02 s for every frame in this stub, unlike Unity, where deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => frame * deltaTime;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static KeyCode pressed;
        // Host: the key goes down in the next frame.
        public static void Press(KeyCode key) => pressed = key;
        public static bool GetKeyDown(KeyCode key) => pressed == key;
        internal static void Release() => pressed = KeyCode.None;
    }

    public static class Application
    {
        public static int loadedLevel;
        // Host: builds a level's scene in code; LoadLevel runs it again on a cleared scene.
        public static Action<int> builder;

        public static void LoadLevel(int index)
        {
            foreach (GameObject go in GameObject.all.ToList()) go.Destroy();
            loadedLevel = index;
            builder(index);
        }

        // Host: steps frames of Time.deltaTime for the given time.
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
            {
                Time.frame++;
                Send(m => { if (!m.started) { m.started = true; m.Call("Start"); } });
                Send(m => m.Call("FixedUpdate"));
                Send(m => m.Call("Update"));
                Input.Release();
                foreach (MonoBehaviour m in Behaviours(GameObject.all)) m.RunTimers();
            }
        }

        static void Send(Action<MonoBehaviour> message)
        {
            foreach (MonoBehaviour m in Behaviours(GameObject.all))
                if (m.awake && m.gameObject.activeInHierarchy) message(m);
        }

        internal static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) =>
            objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Material
    {
        public string name;
    }

    public class GameObject
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool active = true, destroyed;
        public string name;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            active = value;
            Wake();
        }

        // Unity's own call; the host delivers OnTriggerEnter through it.
        public void SendMessage(string methodName, object value)
        {
            // A name that no behaviour defines does nothing in this stub, unlike Unity, whose
            // default SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour m in Application.Behaviours(new[] { this })) m.Call(methodName, value);
        }

        /// <summary>
        /// Any tag string matches in this stub, unlike Unity, which throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();

        IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

        // Awake goes to each behaviour once, when its object is first active in the hierarchy.
        internal void Wake()
        {
            foreach (MonoBehaviour m in Application.Behaviours(Tree().Where(go => go.activeInHierarchy)))
                if (!m.awake) { m.awake = true; m.Call("Awake"); }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.components.Clear();
            foreach (Component c in components)
            {
                Component clone = c.Clone(copy);
                copy.components.Add(clone);
                if (clone is Transform t) copy.transform = t;
            }
            copy.transform.Attach(parent);
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }

        internal void Destroy()
        {
            foreach (GameObject go in Tree().ToList()) { go.destroyed = true; all.Remove(go); }
            transform.Attach(null);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        Vector3 euler;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Read back in 0..360, as Unity does.
        public Vector3 localEulerAngles { get => euler; set => euler = Wrap(value); }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.ToLocal(value);
        }

        Quaternion rotation => parentTransform == null ? Quaternion.Euler(euler) : parentTransform.rotation * Quaternion.Euler(euler);

        public Vector3 eulerAngles
        {
            get => parentTransform == null ? euler : rotation.eulerAngles;
            set => localEulerAngles = parentTransform == null ? value : (parentTransform.rotation.inverse * Quaternion.Euler(value)).eulerAngles;
        }

        Vector3 lossyScale => parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale, false);

        // Keeps the world position, rotation and scale.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position, worldEuler = eulerAngles, worldScale = lossyScale;
            Attach(newParent);
            position = worldPosition;
            eulerAngles = worldEuler;
            localScale = newParent == null ? worldScale : Scale(worldScale, newParent.lossyScale, true);
        }

        // Along the local axes.
        public void Translate(Vector3 translation) => position += rotation * translation;

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal override Component Clone(GameObject owner)
        {
            Transform copy = (Transform)base.Clone(owner);
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }

        Vector3 ToWorld(Vector3 point)
        {
            Vector3 p = localPosition + Quaternion.Euler(euler) * Scale(localScale, point, false);
            return parentTransform == null ? p : parentTransform.ToWorld(p);
        }

        Vector3 ToLocal(Vector3 point)
        {
            if (parentTransform != null) point = parentTransform.ToLocal(point);
            return Scale(Quaternion.Euler(euler).inverse * (point - localPosition), localScale, true);
        }

        static Vector3 Scale(Vector3 a, Vector3 b, bool divide) =>
            divide ? new Vector3(a.x / b.x, a.y / b.y, a.z / b.z) : new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        internal static Vector3 Wrap(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));
        static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
    }

    public class Collider : Component { }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field here: it is null until set, and reading it makes no copy, unlike Unity's
        /// Renderer.material, which gives the renderer its own instance.
        /// </summary>
        public Material material;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// Unknown parameter names give 0 or false in this stub, with no controller behind them;
        /// Unity warns that such a parameter does not exist.
        /// </summary>
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
        List<(float due, Action run)> timers = new List<(float, Action)>();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            // The copy keeps the original's name in this stub, unlike Unity, which appends
            // (Clone).
            GameObject copy = original.Clone(parent);
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            copy.Wake();
            return copy;
        }

        /// <summary>
        /// Takes effect at once in this stub, unlike Unity, where Destroy waits until the end of
        /// the current frame's update loop.
        /// </summary>
        public static void Destroy(GameObject obj) => obj.Destroy();

        public void Invoke(string methodName, float time) => timers.Add((Time.time + time, () => Call(methodName)));

        // Runs to the first yield at once, then on from the frame its WaitForSeconds ends.
        public void StartCoroutine(IEnumerator routine)
        {
            // A yield of anything but WaitForSeconds is due at once here, so it may resume in the
            // same frame's timer pass; Unity resumes a yield null on the next frame.
            if (routine.MoveNext())
                timers.Add((Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0), () => StartCoroutine(routine)));
        }

        internal void RunTimers()
        {
            // Timers and coroutines keep running while their object is inactive in this stub,
            // unlike Unity, which stops a GameObject's coroutines when it is deactivated.
            List<(float due, Action run)> due = timers.FindAll(t => t.due <= Time.time + 0.001f);
            timers.RemoveAll(due.Contains);
            due.ForEach(t => t.run());
        }

        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        internal override Component Clone(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone(owner);
            copy.awake = copy.started = false;
            copy.timers = new List<(float, Action)>();
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        /// <summary>
        /// Starts null in this stub, unlike Unity's Text, whose text starts empty.
        /// </summary>
        public string text;
    }

    public class Image : Component
    {
        /// <summary>
        /// Alpha starts at 0 in this stub, unlike Unity's Image, which starts opaque white.
        /// </summary>
        public Color color;
    }
}

namespace UnityEngine.Analytics
{
    public enum Gender { Male }
}
