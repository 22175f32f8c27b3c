// Stand-in for the Unity engine (UnityEngine): the object tree, components and behaviours that the
// game's scripts use. Lifecycle calls come from Host, which does the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub does not overload == for Object, so a destroyed object or component
    /// still compares unequal to null; only the internal destroyed flag marks it.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Copies a GameObject tree under parent, named name + "(Clone)".</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only GameObject originals work here: passing a component makes the cast throw
            // InvalidCastException, whereas Unity copies the component's whole GameObject and
            // returns the copied component.
            return (T)(Object)Host.Instantiate((GameObject)(Object)original, parent);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return transform.GetComponentInChildren<T>();
        }

        /// <summary>Finds an active object: "A/B/C" walks from a root named A; a bare name searches all.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            IEnumerable<Transform> level = Host.roots.Select(r => r.transform);
            if (parts.Length == 1)
            {
                level = Host.roots.SelectMany(r => r.transform.Descendants());
            }
            Transform found = null;
            foreach (string part in parts)
            {
                found = level.FirstOrDefault(t => t.name == part && t.gameObject.activeInHierarchy);
                if (found == null)
                {
                    return null;
                }
                level = found.children;
            }
            return found.gameObject;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>Searches this object, then its parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>Searches this object, then its active descendants, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            // The object itself is always searched here even when inactive, while Unity returns a
            // component only from an active object unless includeInactive is passed.
            return transform.Descendants().Where(t => t == transform || t.gameObject.activeInHierarchy)
                .Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform == null)
                {
                    Host.roots.Remove(gameObject);
                }
                else
                {
                    parentTransform.children.Remove(this);
                }
                // Reparenting sends no OnEnable or OnDisable here even when activeInHierarchy
                // changes, unlike Unity, which calls them when a move under or out of an inactive
                // parent changes it.
                parentTransform = value;
                if (value == null)
                {
                    Host.roots.Add(gameObject);
                }
                else
                {
                    value.children.Add(this);
                }
            }
        }

        /// <summary>Finds a child by path, inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        internal IEnumerable<Transform> Descendants()
        {
            return new[] { this }.Concat(children.ToList().SelectMany(c => c.Descendants()));
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Host.Refresh(this);
            }
        }

        internal bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;

        /// <summary>Engine-side work each frame while active and enabled.</summary>
        internal virtual void Tick(float deltaTime)
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
