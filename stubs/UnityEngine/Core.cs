// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy and
// the behaviours' life cycle. Only the members that the scripts and the host example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Destroyed at the end of the frame, as in the engine.</summary>
        public static void Destroy(Object o)
        {
            if (o) EngineLoop.destroyQueue.Add(o);
        }

        /// <summary>A copy of the object with its components and children, put under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be copied here. Unity's Instantiate also takes a component and
            // returns the matching component on the copy.
            var source = (GameObject)(Object)original;
            GameObject copy = GameObject.Clone(source, parent);
            copy.name = source.name + "(Clone)";
            copy.AwakeTree();
            return (T)(Object)copy;
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy) AwakeTree();
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.CallAwake();
            foreach (var child in transform.children.ToList()) child.gameObject.AwakeTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                EngineLoop.behaviours.Add(b);
                if (activeInHierarchy) b.CallAwake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // Matches the name only. Unity's GameObject.Find also takes a '/'-separated hierarchy
            // path.
            return AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Every object in the scene, active or not, parents before children.</summary>
        public static IEnumerable<GameObject> AllObjects() => roots.ToList().SelectMany(r => r.transform.Descendants()).Select(t => t.gameObject);

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name) { active = source.active, tag = source.tag };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.SetParent(parent, false);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = c.CloneComponent();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is MonoBehaviour b) EngineLoop.behaviours.Add(b);
            }
            foreach (var child in source.transform.children) Clone(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        GameObject owner;

        public GameObject gameObject
        {
            get => owner;
            internal set { owner = value; name = value.name; }
        }

        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal virtual Component CloneComponent()
        {
            var c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.ResetLifeCycle();
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Quaternion localRotation => Quaternion.Euler(localEulerAngles);
        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
        /// <summary>
        /// lossyScale is private here, unlike Unity, where it is a public read-only property.
        /// </summary>
        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => localEulerAngles = parent == null ? value : (Quaternion.Inverse(parent.rotation) * Quaternion.Euler(value)).eulerAngles;
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// With worldPositionStays, only the world position is kept here. Unity also keeps the
        /// world rotation and scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else GameObject.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (gameObject.activeInHierarchy) gameObject.AwakeTree();
        }

        /// <summary>The descendant at a path of child names, "a/b/c", or null.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal IEnumerable<Transform> Descendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.Descendants()) yield return d;
        }

        public new T[] GetComponentsInChildren<T>(bool includeInactive = false) => Descendants()
            .Where(t => includeInactive || t.gameObject.activeInHierarchy)
            .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        internal override Component CloneComponent() => throw new InvalidOperationException();
    }

    public class RectTransform : Transform
    {
        internal override Component CloneComponent() => (Component)MemberwiseClone();
    }
}
