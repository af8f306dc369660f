// Stand-in for the Unity engine, which does not run here: UnityEngine.Object as the game's scripts
// use it. A destroyed object equals null; otherwise objects are equal by reference.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }

        /// <summary>
        /// Copies a GameObject with its children and components into the scene and wakes the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return ((GameObject)original).Instantiate(position, rotation, parent);
        }

        public static void Destroy(Object obj)
        {
            ((GameObject)obj).Destroy();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(go => go.live).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }
}
