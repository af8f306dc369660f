// Stand-in for the Unity engine: GameObject with the engine's part of the life cycle. Awake and
// OnEnable run when an object goes live (in the scene and active), its own components before its
// children's; OnDisable when it stops being live; OnDestroy when it is destroyed. A prefab is kept
// out of the scene until Instantiate copies it in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        private bool prefab;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        /// <summary>
        /// An object kept out of the scene, as a prefab asset is.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool inScene => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.inScene);

        internal bool live => inScene && activeInHierarchy;

        public void SetActive(bool value)
        {
            var wasLive = live;
            activeSelf = value;
            if (live != wasLive)
            {
                Switch(live);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (live)
            {
                Turn(component, true);
            }
            return component;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList())
            {
                Application.Send(component, methodName, value);
            }
        }

        internal IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeSelf)
            {
                return Enumerable.Empty<T>();
            }
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.InChildren<T>(includeInactive)));
        }

        internal void Switch(bool on)
        {
            foreach (var component in components.ToList())
            {
                if (live != on)
                {
                    return;
                }
                Turn(component, on);
            }
            foreach (var child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Switch(on);
                }
            }
        }

        private static void Turn(Component component, bool on)
        {
            if (!(component is MonoBehaviour behaviour))
            {
                return;
            }
            if (on && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Application.Send(behaviour, "Awake");
            }
            if (behaviour.awoken && behaviour.enabled && behaviour.gameObject.live == on)
            {
                if (!on)
                {
                    Application.StopCoroutines(behaviour);
                }
                Application.Send(behaviour, on ? "OnEnable" : "OnDisable");
            }
        }

        internal void Destroy()
        {
            var wasLive = live;
            destroyed = true;
            if (wasLive)
            {
                Switch(false);
            }
            transform.parent?.children.Remove(transform);
            Forget();
        }

        private void Forget()
        {
            all.Remove(this);
            destroyed = transform.destroyed = true;
            foreach (var component in components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Application.Send(behaviour, "OnDestroy");
                }
                component.destroyed = true;
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Forget();
            }
        }

        internal GameObject Instantiate(Vector3 position, Quaternion rotation, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(copies);
            foreach (var pair in copies.Where(pair => pair.Key is Component && !(pair.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                        }
                    }
                }
            }
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            copy.transform.parent = parent;
            copy.prefab = false;
            if (parent == null && copy.live)
            {
                copy.Switch(true);
            }
            return copy;
        }

        private GameObject Copy(Dictionary<Object, Object> copies)
        {
            var copy = Prefab(name);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (var component in components)
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (var child in transform.children)
            {
                var childCopy = child.gameObject.Copy(copies);
                childCopy.transform.parent = copy.transform;
                childCopy.prefab = false;
            }
            return copy;
        }

        /// <summary>
        /// A field that points into the copied tree points at the copy; lists and arrays are copied.
        /// </summary>
        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object original)
            {
                return copies.TryGetValue(original, out var copy) ? copy : original;
            }
            if (value is Array array)
            {
                var copied = (Array)array.Clone();
                for (var i = 0; i < copied.Length; i++)
                {
                    copied.SetValue(Remap(array.GetValue(i), copies), i);
                }
                return copied;
            }
            if (value is IList list)
            {
                var copied = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copied.Add(Remap(item, copies));
                }
                return copied;
            }
            return value;
        }
    }
}
