// stands in for the Unity engine: objects, their components and the scene graph
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;

        public virtual string name { get; set; }

        public int GetInstanceID() => id;

        // copies the object with its children and their components
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here, and any other Object fails the cast; the copy
            // keeps the original's name, where Unity appends "(Clone)".
            GameObject go = ((GameObject)original).Clone(null);
            go.transform.position = position;
            go.transform.rotation = rotation;
            return go;
        }

        // takes effect at the end of the frame, or once the delay has passed
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroying.Add((obj, Time.time + t));
        }

        internal Object Copy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
    }

    public class Component: Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class GameObject: Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();

        // a new object belongs to the level being played
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name);

        public T AddComponent<T>() where T: Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Tree().SelectMany(go => go.components.OfType<T>()).FirstOrDefault();

        // itself, then its children, depth first
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

        internal GameObject Clone(Transform parent)
        {
            GameObject go = new GameObject(name);
            go.components = components.Select(c => (Component)c.Copy()).ToList();
            go.components.ForEach(c => c.gameObject = go);
            go.transform = go.GetComponent<Transform>();
            go.transform.children = new List<Transform>();
            go.transform.p = parent;
            parent?.children.Add(go.transform);
            transform.children.ForEach(t => t.gameObject.Clone(go.transform));
            return go;
        }
    }

    // scale is art: kept, not applied to positions
    public class Transform: Component
    {
        internal Transform p;
        internal List<Transform> children = new List<Transform>();
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => p == null ? localPosition : p.position + p.rotation * localPosition;
            set => localPosition = p == null ? value : p.rotation.inverse * (value - p.position);
        }

        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : p.rotation.inverse * value;
        }

        // keeps the world position and rotation
        public Transform parent
        {
            get => p;
            set
            {
                Vector3 at = position;
                Quaternion turn = rotation;
                p?.children.Remove(this);
                p = value;
                p?.children.Add(this);
                position = at;
                rotation = turn;
            }
        }

        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// Looks only at direct children, by exact name; Unity's Transform.Find also follows paths
        /// such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(t => t.name == name);

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class MonoBehaviour: Component
    {
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        // runs at once up to the first yield
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        // scripts' messages are private methods found by name
        internal void Send(string message, params object[] args)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo m))
                messages[(GetType(), message)] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, args);
        }
    }

    public class Collider: Component
    {
        public float radius = 0.5f;
    }

    // the level's ground is flat, at y = 0
    public class CharacterController: Collider
    {
        public bool isGrounded => transform.position.y <= 0;

        public void Move(Vector3 motion)
        {
            Vector3 to = transform.position + motion;
            transform.position = new Vector3(to.x, Math.Max(to.y, 0), to.z);
        }
    }

    public class AnimationClip: Object
    {
    }

    public class AnimationState
    {
        public float speed = 1, normalizedTime;
    }

    // nothing is animated: animation curves are art
    public class Animation: Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public string playing;

        /// <summary>
        /// Any name gets a state created on first use; Unity gives null for a clip the Animation
        /// does not have.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();

        public void Play(string name) => playing = name;
        /// <summary>
        /// fadeLength is ignored and the name switches at once; Unity blends over that time.
        /// </summary>
        public void CrossFade(string name, float fadeLength = 0.3f) => playing = name;
        public bool IsPlaying(string name) => playing == name;
    }

    public class ParticleSystem: Component
    {
        public float emissionRate = 10;
    }

    public class TextMesh: Component
    {
        public string text;
        public Color color;
    }

    public class Material: Object
    {
        public Color color;
    }

    public class SkinnedMeshRenderer: Component
    {
        public Material material = new Material();
    }
}
