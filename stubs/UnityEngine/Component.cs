// Stand-in for the Unity engine: components, the transform hierarchy and the plain engine
// components the game's scripts call. Animator and AudioSource keep what they were asked to play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.InChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.InChildren<T>(includeInactive).ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Application.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => routine.stopped = true;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        private Transform parentTransform;

        public Vector3 localPosition;

        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Keeps the world position and rotation; the object wakes or sleeps if that changes whether it is live.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var wasLive = gameObject.live;
                var worldPosition = position;
                var worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                if (gameObject.live != wasLive)
                {
                    gameObject.Switch(!wasLive);
                }
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}
