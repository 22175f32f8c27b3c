// Stand-in for the Unity engine's player loop and scene loading. Host is not Unity API: it is the
// engine's part for the Player and the tests (register a scene, step frames, send taps, quit).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static float now;
        internal static string pendingScene;

        /// <summary>Runs after the scripts' updates each frame, with the frame's time step (tweens).</summary>
        internal static event Action<float> FrameEnd;

        /// <summary>Exceptions that scripts threw; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Registers a scene's builder by name, as Unity's build settings do.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Destroys every scene object, builds the scene, then wakes it in the order added.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in roots.ToList())
            {
                Destroy(root);
            }
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (Component component in live.ToList())
            {
                Refresh(component);
            }
        }

        /// <summary>One frame: Start, Update, due Invokes, tweens, then a requested scene load.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            Behaviour[] behaviours = live.OfType<Behaviour>().ToArray();
            foreach (MonoBehaviour mb in behaviours.OfType<MonoBehaviour>())
            {
                if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (!b.destroyed && b.isActiveAndEnabled && (!(b is MonoBehaviour mb) || mb.started))
                {
                    Call(b, "Update");
                    b.Tick(deltaTime);
                }
            }
            foreach (var due in invokes.Where(i => i.due <= now).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(due);
                Call(due.target, due.method);
            }
            FrameEnd?.Invoke(deltaTime);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Runs frames of the given step until the time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1 / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
            {
                Step(deltaTime);
            }
        }

        /// <summary>Delivers a pointer event to the object's active, enabled event triggers.</summary>
        public static void Pointer(GameObject target, Action<EventTrigger, PointerEventData> send)
        {
            foreach (EventTrigger trigger in target.components.OfType<EventTrigger>().ToList())
            {
                if (trigger.isActiveAndEnabled)
                {
                    Guard(() => send(trigger, new PointerEventData()));
                }
            }
        }

        public static void Click(Button button)
        {
            if (button.isActiveAndEnabled)
            {
                Guard(button.onClick.Invoke);
            }
        }

        public static void Slide(Slider slider, float value)
        {
            if (slider.isActiveAndEnabled)
            {
                Guard(() => slider.value = value);
            }
        }

        /// <summary>Sends OnApplicationQuit to the active behaviours.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in live.OfType<MonoBehaviour>().Where(m => m.gameObject.activeInHierarchy).ToList())
            {
                // After OnApplicationQuit nothing more is sent and the objects stay live, whereas
                // Unity then disables and destroys them, sending OnDisable and OnDestroy.
                Call(mb, "OnApplicationQuit");
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Debug.LogError(e);
            }
        }

        internal static void Added(Component component)
        {
            live.Add(component);
            Refresh(component);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((target, method, now + delay));
        }

        /// <summary>Awake once when first active in the hierarchy; OnEnable/OnDisable on each change.</summary>
        internal static void Refresh(Component component)
        {
            if (building || component.destroyed || !(component is MonoBehaviour mb))
            {
                return;
            }
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool on = mb.awoken && mb.isActiveAndEnabled;
            if (on != mb.on)
            {
                mb.on = on;
                Call(mb, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component component in go.transform.Descendants().SelectMany(t => t.gameObject.components).ToList())
            {
                Refresh(component);
            }
        }

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Copy(original, parent);
            copy.name = original.name + "(Clone)";
            RefreshTree(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            if (!original.activeSelf)
            {
                copy.SetActive(false);
            }
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Skip(1))
            {
                // MemberwiseClone carries the awoken, started and on flags over, so a copy of a
                // behaviour that had already woken gets no Awake, OnEnable or Start of its own,
                // unlike Unity, which runs them on each new instance.
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                live.Add(clone);
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        static void Destroy(GameObject go)
        {
            foreach (Component component in go.transform.Descendants().SelectMany(t => t.gameObject.components).ToList())
            {
                if (component is MonoBehaviour mb && mb.on)
                {
                    mb.on = false;
                    Call(mb, "OnDisable");
                }
                // Destroyed components get OnDisable but never OnDestroy here, which Unity sends
                // to each destroyed behaviour.
                component.destroyed = true;
                live.Remove(component);
                invokes.RemoveAll(i => i.target == component);
            }
            go.transform.parent = null;
            roots.Remove(go);
        }

        /// <summary>Calls a message method by name, as Unity does, if the script declares it.</summary>
        static void Call(Component target, string name)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            if (method != null)
            {
                Guard(() =>
                {
                    try
                    {
                        method.Invoke(target, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                });
            }
        }
    }
}
