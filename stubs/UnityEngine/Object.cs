/*
 * Stand-in for the Unity engine (no rendering): the object model. Object compares equal to null
 * once destroyed, as Unity's overloaded operators do; GameObject holds components and a Transform;
 * MonoBehaviour's messages (Awake, Start, Update, ...) are sent by Engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            else if (obj != null) obj.destroyed = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            Engine.AwakeTree(clone);
            return clone;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        internal Object MemberwiseCopy() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        private bool active = true;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        /// <summary>An asset (a prefab) stays out of the scene; only its clones are registered.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (inScene) Engine.Register(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.Live.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            Attach(component);
            Engine.AwakeTree(this);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public Camera camera => GetComponent<Camera>();

        public AudioSource audio => GetComponent<AudioSource>();

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
            transform.parent = null;
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            Engine.Live.Remove(this);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)c.MemberwiseCopy();
                if (cc is MonoBehaviour mb) mb.awoken = mb.started = false;
                copy.Attach(cc);
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(string methodName)
        {
            var routine = (System.Collections.IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null);
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private float angle;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position, as Unity does by default.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        /// <summary>Rotation about z only, read back in [0, 360) as Unity does.</summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, ((angle % 360f) + 360f) % 360f); }
            set { angle = value.z; }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public void Translate(Vector3 translation)
        {
            float r = angle * Mathf.Deg2Rad, cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
        }

        public void Rotate(Vector3 eulers)
        {
            angle += eulers.z;
        }
    }
}
