// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the frame loop
// that Unity runs. Host-facing extras are in Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Engine.Step sends Start, Update and methods queued by Invoke, but never Awake or OnEnable as
    /// Unity does. It advances time by a fixed 1/60 s per frame.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Unlike Unity, only a GameObject can be copied. Cloned components are shallow copies
        /// whose references still point into the source, instead of being remapped to the copy.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Copy((GameObject)original, null);
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.GetComponents<Component>().Skip(1))
            {
                c.Clone().Attach(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Unlike Unity, the object counts as destroyed at once, so GetComponents and Find skip it
        /// in the same frame. Engine.Step removes it from its lists at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        internal float born = Engine.time;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            Engine.objects.Add(this);
        }

        internal bool Gone => destroyed || prefab || (transform.parent != null && transform.parent.gameObject.Gone);
        internal bool Live => activeSelf && !destroyed && !prefab && (transform.parent == null || transform.parent.gameObject.Live);

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.Live);
        }

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent here.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in require.types.Where(t => !GetComponents<Component>().Any(t.IsInstanceOfType)))
                {
                    AddComponent(needed);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.Attach(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponents<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf && !c.gameObject.destroyed)
                .SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }

        internal virtual void Attach(GameObject owner)
        {
            gameObject = owner;
            owner.components.Add(this);
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            started = false;
            Engine.behaviours.Add(this);
        }

        internal bool Running => !destroyed && enabled && gameObject.Live;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 pos = position, angles = eulerAngles;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = pos;
                eulerAngles = angles;
            }
        }

        float ParentYaw => parent == null ? 0 : parent.eulerAngles.y;

        /// <summary>
        /// Unlike Unity, parent scale and every rotation other than yaw are ignored when converting
        /// between local and world positions.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Turn(localPosition, ParentYaw); }
            set { localPosition = parent == null ? value : Turn(value - parent.position, -ParentYaw); }
        }

        public Vector3 eulerAngles
        {
            get { return localEulerAngles + Vector3.up * ParentYaw; }
            set { localEulerAngles = value - Vector3.up * ParentYaw; }
        }

        public Vector3 forward
        {
            get { return Turn(Vector3.forward, eulerAngles.y); }
            set { eulerAngles = Vector3.up * (Mathf.Atan2(value.x, value.z) * Mathf.Rad2Deg); }
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float a = degrees * Mathf.Deg2Rad;
            return new Vector3(v.x * Mathf.Cos(a) + v.z * Mathf.Sin(a), v.y, v.z * Mathf.Cos(a) - v.x * Mathf.Sin(a));
        }

        public void Translate(Vector3 translation)
        {
            position += Turn(translation, eulerAngles.y);
        }

        /// <summary>
        /// Unlike Unity, only the y angle is applied and relativeTo is ignored.
        /// </summary>
        public void Rotate(Vector3 angles, Space relativeTo)
        {
            localEulerAngles += Vector3.up * angles.y;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type[] types;

        public RequireComponent(params Type[] types)
        {
            this.types = types;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static float time;
        public static bool quit;

        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            time = 0;
            quit = false;
            Resources.prefabs.Clear();
            PlayerPrefs.values = null;
            Physics.touching.Clear();
            DG.Tweening.DOTween.running.Clear();
        }

        public static void Register(string path, GameObject prefab)
        {
            prefab.prefab = true;
            Resources.prefabs[path] = prefab;
        }

        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>
        /// Unlike Unity, movement and physics run once after Update in the same frame, not on a
        /// separate fixed step.
        /// </summary>
        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                time += Time.deltaTime;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.started && b.Running)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started && b.Running)
                    {
                        Send(b, "Update");
                    }
                }
                foreach (var call in invokes.Where(c => c.at <= time + 0.0001f).ToList())
                {
                    invokes.Remove(call);
                    if (!call.target.destroyed)
                    {
                        Send(call.target, call.method);
                    }
                }
                DG.Tweening.DOTween.Step(Time.deltaTime);
                foreach (Rigidbody body in All<Rigidbody>())
                {
                    body.transform.position += body.velocity * Time.deltaTime;
                }
                Physics.Step();
                foreach (GameObject o in objects.Where(o => o.destroyed))
                {
                    o.transform.parent?.children.Remove(o.transform);
                }
                objects.RemoveAll(o => o.Gone);
                objects.ForEach(o => o.components.RemoveAll(c => c.destroyed));
                behaviours.RemoveAll(b => b.destroyed || b.gameObject.Gone);
                Input.pressed.Clear();
            }
        }

        internal static List<T> All<T>()
        {
            return objects.Where(o => o.Live).SelectMany(o => o.GetComponents<T>()).ToList();
        }

        internal static void Send(Component target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
