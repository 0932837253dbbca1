// Stand-in for the Unity engine (no registry serves it): objects, components and the scene.
// Only the members the game calls; each does the plain thing Unity does.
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

        internal bool destroyed;

        public static Object Instantiate(Object original)
        {
            Prefab prefab = original as Prefab;
            if (prefab == null)
            {
                // Unity clones any Object, including a scene GameObject or a component; this stub
                // builds only Prefab assets and throws for anything else.
                throw new ArgumentException("The Object you want to instantiate is null or not a prefab.");
            }
            return prefab.Build();
        }

        // Rotation: the game only passes Quaternion.identity.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject gameObject = (GameObject)Instantiate(original);
            gameObject.transform.position = position;
            return gameObject;
        }

        /// <summary>
        /// Unity defers destruction to the end of the frame; this stub removes the object and its
        /// children from the scene at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (Transform t in gameObject.transform.Tree())
                {
                    t.gameObject.destroyed = true;
                    Scene.objects.Remove(t.gameObject);
                }
                gameObject.transform.parent = null;
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Scene.objects.SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    // A prefab as the Resources folder holds it: Instantiate builds a fresh live copy, and its
    // components are woken (Awake) once the whole copy stands, as Unity does.
    public class Prefab : Object
    {
        readonly Func<GameObject> build;

        public Prefab(Func<GameObject> build)
        {
            this.build = build;
        }

        internal GameObject Build()
        {
            Scene.building++;
            GameObject gameObject;
            try
            {
                gameObject = build();
            }
            finally
            {
                Scene.building--;
            }
            Scene.WakePending();
            return gameObject;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Scene.objects.Add(this);
        }

        /// <summary>
        /// Unity's Find also accepts a hierarchy path with slashes and skips inactive objects; this
        /// stub only compares whole names.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Scene.objects.FirstOrDefault(o => o.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Scene.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Disabled components are found too.
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal bool started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield now, then one step a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            // Unlike Unity, the yielded value is ignored, so a wait such as WaitForSeconds lasts
            // only one step here.
            if (routine.MoveNext())
            {
                Scene.coroutines.Add(routine);
            }
        }
    }

    // Stand-in only: the loaded scene and the player loop that sends Unity's messages.
    public static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static int building;
        static readonly List<Component> pending = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            pending.Clear();
            building = 0;
            Time.time = 0.0f;
        }

        // One fixed step of Time.deltaTime: Start for the new, then FixedUpdate, Update and the
        // coroutines, on enabled behaviours only.
        public static void Step()
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.started && behaviour.enabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in Live())
                {
                    if (behaviour.started && behaviour.enabled && !behaviour.destroyed && !behaviour.gameObject.destroyed)
                    {
                        Send(behaviour, message);
                    }
                }
            }
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                if (!routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
            Input.EndStep();
            Time.time += Time.deltaTime;
        }

        static MonoBehaviour[] Live()
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour)
            {
                pending.Add(component);
                WakePending();
            }
        }

        internal static void WakePending()
        {
            while (building == 0 && pending.Count > 0)
            {
                Component component = pending[0];
                pending.RemoveAt(0);
                Send(component, "Awake");
            }
        }

        // A magic method is found by name on the most derived type that declares it.
        static void Send(Component component, string message)
        {
            (Type, string) key = (component.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = component.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
