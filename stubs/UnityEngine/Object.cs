// Stand-in for the Unity engine's objects (UnityEngine), which can't be had here: game objects,
// their components and transforms, and the MonoBehaviour that the game's scripts derive from.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public class Object {

        public string name = string.Empty;

        // Destroy takes effect at the end of the frame.
        public static void Destroy(Object obj) {

            Engine.destroyed.Add(obj);
        }
    }

    public class GameObject : Object {

        public Transform transform = new RectTransform();
        internal List<Component> components = new List<Component>();

        public GameObject() {

            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {

            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class {

            foreach (Component component in components) {

                if (component is T found) { return found; }
            }
            return null;
        }
    }

    public class Component : Object {

        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class {

            return gameObject.GetComponent<T>();
        }
    }

    // A child's position follows its parent's; parents here are never scaled or rotated.
    public class Transform : Component {

        Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position {

            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform p) {

            Vector3 world = position;
            parent = p;
            position = world;
        }
    }

    public class RectTransform : Transform {

        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component {

        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal bool started;

        // Runs the routine to its first yield now, then one step a frame.
        public void StartCoroutine(IEnumerator routine) {

            if (routine.MoveNext()) { Engine.coroutines.Add(routine); }
        }

        // Calls a message such as Start, Update or OnGUI, if the script has one.
        internal void Call(string message) {

            string key = GetType().FullName + "." + message;
            if (!methods.TryGetValue(key, out MethodInfo method)) {

                method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
