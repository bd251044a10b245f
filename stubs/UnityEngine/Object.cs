// Stand-in for the Unity engine (UnityEngine.CoreModule): a plain engine that keeps a small world of
// game objects and components and calls their messages as Unity does. See Engine for the host side.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.FindObjectOfType<T>();

        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays) =>
            Engine.Instantiate(original, parent, worldPositionStays);

        /// <summary>
        /// This stub gives the bare name, unlike Unity, whose Object.ToString also appends the type
        /// in parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = System.Activator.CreateInstance<T>();
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            Engine.Sync(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public static GameObject Find(string name) => Engine.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>
        /// This stub collects inactive children too, unlike Unity, whose GetComponentsInChildren
        /// skips inactive objects unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            foreach (var c in t.gameObject.components)
                if (c is T x) found.Add(x);
            foreach (var child in t.children)
                Collect(child, found);
        }

        internal Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour mb) mb.ResetState();
            return copy;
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
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.Sync(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal void ResetState()
        {
            awoken = live = started = false;
            coroutines = new List<Coroutine>();
        }

        /// <summary>
        /// Runs the routine at once up to its first yield, then once a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(routine, Engine.frame);
            coroutines.Add(co);
            co.Step();
            return co;
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        internal readonly int startFrame;
        internal bool done;

        internal Coroutine(IEnumerator routine, int startFrame)
        {
            this.routine = routine;
            this.startFrame = startFrame;
        }

        internal void Step()
        {
            if (done || (routine.Current is Coroutine inner && !inner.done)) return;
            try
            {
                done = !routine.MoveNext();
            }
            catch (System.Exception e)
            {
                done = true;
                Debug.LogError(e);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        /// <summary>
        /// Setting it keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        internal void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            Engine.Refresh(gameObject);
        }

        /// <summary>
        /// This stub matches only direct children by exact name, unlike Unity, whose Transform.Find
        /// also takes a slash-separated path.
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.name == n);
    }
}
