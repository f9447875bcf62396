// Plain stand-in for the Unity engine: objects, components and the host's part that Unity plays
// for the scripts (the scene, the frame loop, input, time).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// A live copy of a GameObject, with shallow copies of its components pointed at the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here, and the copy keeps the source's name; Unity
            // also copies components and adds "(Clone)" to the copy's name.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name, false);
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Children of the source are not copied, unlike Unity, which copies the whole
            // hierarchy under it.
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.started = false;
                copy.components.Add(clone);
            }
            Host.scene.Add(copy);
            foreach (Component component in copy.components.ToList())
                component.Call("Awake");
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, where Unity waits until the end of the current frame;
        /// children of a destroyed GameObject also stay in the scene, where Unity destroys them
        /// with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Host.scene.Remove(gameObject);
                foreach (Component component in gameObject.components.ToList())
                    Destroy(component);
            }
            else if (obj is Component component && !component.destroyed)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                component.Call("OnDestroy");
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        /// <summary>
        /// Makes an object that joins the scene.
        /// </summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (live) Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds first what the type's RequireComponent names, and wakes the component at once when
        /// the object is live.
        /// </summary>
        Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(require.type.IsInstanceOfType)) AddComponent(require.type);

            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (Host.scene.Contains(this)) component.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal bool started;
        internal bool destroyed;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Calls the method of that name on each component of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component component in gameObject.components.ToList())
                received |= component.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver.");
        }

        internal bool Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting it calls no OnEnable or OnDisable here, unlike Unity, which calls them when it
        /// changes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        Transform mParent;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Setting it keeps the world position and rotation, as in Unity.
        /// </summary>
        public Transform parent
        {
            get => mParent;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                mParent?.children.Remove(this);
                mParent = value;
                mParent?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.TransformPoint(localPosition);
            set => localPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => mParent == null ? localRotation : mParent.rotation * localRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);

        public Vector3 up => rotation * new Vector3(0f, 1f, 0f);

        Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            return mParent == null ? local : mParent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((mParent == null ? point : mParent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Transform FindChild(string name) => children.Find(child => child.gameObject.name == name);
    }

    /// <summary>
    /// The host's part: the scene and its frame loop.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        public static IReadOnlyList<GameObject> objects => scene;

        /// <summary>
        /// An object outside the scene, to be copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>
        /// One frame: each new component's Start, then FixedUpdate and Update on every live one.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<Component> live = scene.SelectMany(o => o.components).ToList();
            // FixedUpdate runs exactly once per step, with the frame's deltaTime, where Unity runs
            // it on its fixed timestep, zero or more times a frame.
            foreach (string message in new[] { "Start", "FixedUpdate", "Update" })
            {
                foreach (Component component in live)
                {
                    if (component.destroyed || component is Behaviour { enabled: false }) continue;
                    if (message != "Start") component.Call(message);
                    else if (!component.started)
                    {
                        component.started = true;
                        component.Call(message);
                    }
                }
            }
            Input.keysDown.Clear();
        }

        public static void Clear()
        {
            foreach (GameObject gameObject in scene.ToList())
                Object.Destroy(gameObject);
            Input.buttonsHeld.Clear();
            Input.keysDown.Clear();
        }
    }

    public enum KeyCode { None, F, R }

    public static class Input
    {
        /// <summary>
        /// Buttons held down, by name, as the host says.
        /// </summary>
        public static readonly HashSet<string> buttonsHeld = new HashSet<string>();

        /// <summary>
        /// Keys pressed in this frame, as the host says; cleared at the end of each frame.
        /// </summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetButton(string buttonName) => buttonsHeld.Contains(buttonName);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Settable here and taken from the host system; in Unity it is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Always false here; in Unity it is true inside the editor.
        /// </summary>
        public static bool isEditor => false;
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public sealed class SerializeField : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }
}
