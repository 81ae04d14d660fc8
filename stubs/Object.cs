// Stand-in for Unity's UnityEngine object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a plain scene graph that Engine runs; no Unity code inside.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A Component passed here takes its whole GameObject with it, unlike Unity, where
        /// destroying a component removes only that component.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj as GameObject ?? ((Component)obj).gameObject); }
        public static void DontDestroyOnLoad(Object obj) { (obj as GameObject ?? ((Component)obj).gameObject).keep = true; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool keep;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() { return Attach(new T()); }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            // The name is copied once, so a later rename of the GameObject is not seen here,
            // unlike Unity, where a component's name is its GameObject's name.
            component.name = name;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Only the flag changes; Unity also runs OnEnable or OnDisable on the scripts.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public bool CompareTag(string value) { return tag == value; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Collect(child.gameObject, found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, System.Collections.IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // Only the child lists change and localPosition is kept, so the world position moves
            // with the new parent; Unity's parent setter keeps the world position.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) { return children[index]; }
        public System.Collections.IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        /// <summary>
        /// Matches a direct child's name only, where Unity also takes a slash-separated path.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parent == null ? Vector3.one : parent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Euler(value.raw - parent.rotation.raw); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            return position + rotation * new Vector3(point.x * s.x, point.y * s.y, point.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale, p = Quaternion.Euler(-rotation.raw) * (point - position);
            return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
        }
    }
}
