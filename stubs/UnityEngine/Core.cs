// A stand-in for the Unity engine: objects, components, transforms and the small static services
// (Debug, Application, Screen, QualitySettings, Time) that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        public string name;

        /// <summary>A copy named "NAME(Clone)" whose components are copies of the original's.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Only the object's own components are copied here; Unity's Instantiate also clones
            // the children.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.active = original.active;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in original.components.Where(c => !(c is Transform)))
                copy.Add(c.Copy(copy));
            Engine.Awaken(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing in this stub, unlike Unity, which removes that
            // component.
            if (obj is GameObject go)
                go.destroyed = true;
        }

        public static void Destroy(Object obj, float t) => Engine.After(t, null, () => Destroy(obj));

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, destroyed, kept;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Alive => !destroyed && activeInHierarchy;

        /// <summary>A new object in the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Console.WriteLine($"Active {name}: {value}");
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object's component first, then its children's.</summary>
        public T GetComponentInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = Add((Component)Activator.CreateInstance(type));
            if (!Engine.building)
                Engine.Awaken(this);
            return c;
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.Live.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live.FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>The new value of a property that a player sees: a line "KIND NAME: SHOWN" when it changes.</summary>
        internal T Shown<T>(T current, T value, string kind, object shown)
        {
            if (!Equals(current, value))
                Console.WriteLine($"{kind} {gameObject.name}: {shown}");
            return value;
        }

        /// <summary>Runs once, when the component's object is first live.</summary>
        internal virtual void Wake() { }

        internal Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            c.gameObject = owner;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal override void Wake() => Engine.Call(this, "Awake");

        public void Invoke(string methodName, float time) => Engine.After(time, gameObject, () => Engine.Call(this, methodName));
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.Inverse * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored here; Unity adds that component when the script is added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Log " + message);
    }

    public static class Application
    {
        /// <summary>The frame loop ends after the current frame.</summary>
        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.quitting = true;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width == Screen.width && height == Screen.height && fullscreen == fullScreen)
                return;
            (Screen.width, Screen.height, fullScreen) = (width, height, fullscreen);
            Console.WriteLine($"Screen {width}x{height} fullscreen {fullscreen}");
        }

        internal static void Reset() => (width, height, fullScreen) = (0, 0, false);
    }

    public static class QualitySettings
    {
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        internal static int level = 2;

        /// <summary>A level that does not exist is ignored.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            if (index < 0 || index >= names.Length || index == level)
                return;
            level = index;
            Console.WriteLine($"Quality {index}");
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at a sixtieth of a second in this stub; in Unity it is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }
}
