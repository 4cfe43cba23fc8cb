// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): written from how src/ and the player call it, not from Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int serial;
        internal readonly int id = ++serial;
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        /// <summary>Copies a GameObject with its children and components; assets stay shared.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here: any other Object, such as a component, fails
            // this cast, whereas Unity clones a component's GameObject and returns the copy's
            // matching component.
            GameObject copy = ((GameObject)(Object)original).CopyTree();
            copy.name = original.name + "(Clone)";
            Engine.roots.Add(copy);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        /// <summary>The object goes at the end of the frame in which its delay runs out.</summary>
        public static void Destroy(Object obj, float seconds)
        {
            if (obj) Engine.delayedDestroys.Add(new KeyValuePair<Object, float>(obj, seconds));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) obj.OnDestroy();
        }

        internal virtual void OnDestroy()
        {
            // For a component only the flag is set: it stays in its GameObject's list, so
            // GetComponent still returns it, whereas Unity removes a destroyed component.
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
        }

        /// <summary>A copy's shell: no transform yet, and not in the scene.</summary>
        GameObject(string name, bool copy)
        {
            this.name = name;
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity also sends OnEnable or OnDisable to the object's
            // enabled scripts.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No message is sent here, whereas Unity runs Awake on a new script before
            // AddComponent returns when the object is active.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T) return c as T;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>Depth first, the object itself first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive) where T : class
        {
            foreach (Component c in components)
                if (c is T) found.Add(c as T);
            foreach (Transform child in transform.children)
                if (includeInactive || child.gameObject.activeSelf) child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>The first active scene object of that name; prefab assets are never found.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject found = root.FindActive(name);
                if (found != null) return found;
            }
            return null;
        }

        GameObject FindActive(string wanted)
        {
            if (!active) return null;
            if (name == wanted) return this;
            foreach (Transform child in transform.children)
            {
                GameObject found = child.gameObject.FindActive(wanted);
                if (found != null) return found;
            }
            return null;
        }

        internal GameObject CopyTree()
        {
            GameObject copy = new GameObject(name, false);
            copy.layer = layer;
            copy.active = active;
            foreach (Component c in components)
            {
                Component clone = c.CopyFor(copy);
                copy.components.Add(clone);
                if (clone is Transform) copy.transform = (Transform)clone;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CopyTree();
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            transform.parent = null;
            Engine.roots.Remove(this);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.OnDestroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        internal Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.OnCopied();
            return copy;
        }

        /// <summary>Gives a copy its own mutable state.</summary>
        internal virtual void OnCopied() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting it calls nothing, whereas Unity sends OnEnable or OnDisable to
        /// a script when it changes.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void OnCopied()
        {
            started = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(routine);
            // The returned object is new and empty, with no link to the routine, whereas Unity's
            // can be yielded to wait for that routine or passed to StopCoroutine.
            return new Coroutine();
        }
    }

    /// <summary>Position, rotation and scale, composed through the parents.</summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal override void OnCopied()
        {
            parentTransform = null;
            children = new List<Transform>();
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                if (parentTransform != null) parentTransform.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }
    }
}
