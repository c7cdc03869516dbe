// Stand-in for the Unity engine: Object, GameObject, Component, Transform, MonoBehaviour and
// the small value types that the scripts use. Only the members that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Copies the object with its name, tag, active state, components and children.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            // Unlike Unity, which names a clone after the original with "(Clone)" added, this stub
            // keeps the original name.
            GameObject copy = Copy(original, null);
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            // The copy wakes only once it is whole.
            copy.activeSelf = parent != null && original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Skip(1))
            {
                copy.Attach(component.Copy());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>Stops the object's updates and detaches it; it can still be read afterwards.</summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy on a component removes only that component, at the end of the frame.
            // This stub removes the whole GameObject at once.
            GameObject gameObject = obj as GameObject ?? ((Component)obj).gameObject;
            Engine.Remove(gameObject);
            gameObject.transform.parent = null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Unity throws when a tag that is not defined is assigned; this stub accepts any string.
        /// </summary>
        public string tag = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                Engine.Refresh(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        /// <summary>
        /// Unity's parameterless GetComponentsInChildren skips inactive objects, but this stub
        /// includes them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 position;

        public Transform parent { get => m_parent; set => SetParent(value); }

        public int childCount => children.Count;

        public void SetParent(Transform parent)
        {
            m_parent?.children.Remove(this);
            m_parent = parent;
            parent?.children.Add(this);
            Engine.Refresh(gameObject);
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Unity's Find also follows "/" paths; this stub matches only a direct child's exact name.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool awake, enabledNow, started;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awake = copy.enabledNow = copy.started = false;
            return copy;
        }

        /// <summary>Calls a message method by name, private ones included, when the script has it.</summary>
        internal object Send(string method, params object[] args)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo info))
            {
                info = methods[(GetType(), method)] = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : args, null);
        }

        public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>Runs the coroutine at once to its first yield; the frames resume it later.</summary>
        public void StartCoroutine(string methodName, object value)
        {
            Engine.Routine routine = new Engine.Routine { owner = this, name = methodName, steps = (IEnumerator)Send(methodName, value) };
            Engine.routines.Add(routine);
            Engine.Resume(routine);
        }

        /// <summary>Stops every coroutine of this script started under that name.</summary>
        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public class Sprite : Object { }

    public class TextAsset : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
