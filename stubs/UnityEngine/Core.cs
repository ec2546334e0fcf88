// Stand-in for Unity's engine core, not the real thing: Object, Component, Behaviour, MonoBehaviour,
// GameObject, Transform and RectTransform. The frame loop that drives them is in CoreEngine.cs.
// Positions: a child's world position is its parent's world position plus its localPosition
// (the parents' rotation and scale are not applied to positions); rotations do combine through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool doomed;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        // Like Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null)
            {
                return (a is null || a.destroyed) && (b is null || b.destroyed);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The text after the name is the type's short name, so a GameObject prints as "Cube
        /// (GameObject)", where Unity prints the full type name, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, parent, true, position, rotation);

        // Gone at the end of the frame (OnDisable / OnDestroy then); a GameObject takes its children along.
        public static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.destroyed && !obj.doomed)
            {
                obj.doomed = true;
                Engine.pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// For a target that is not a root, this stub keeps that object's whole root hierarchy,
        /// whereas Unity applies DontDestroyOnLoad only to root GameObjects or to components on
        /// them.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keep = true;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        public override string name { get => owner?.name; set => owner.name = value; }

        public string tag { get => owner.tag; set => owner.tag = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T[] GetComponents<T>() => owner.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>(bool includeInactive = false) => owner.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // For a MonoBehaviour on an active object, switching fires OnEnable / OnDisable.
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (this is MonoBehaviour m && m.awoken && !destroyed)
                {
                    if (value)
                    {
                        Engine.Activate(m);
                    }
                    else
                    {
                        Engine.Deactivate(m, false);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;     // OnEnable called and OnDisable not since

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Engine.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool keep;     // DontDestroyOnLoad (set on a root)

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.owner = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy => activeFlag && (transform.parentTransform == null || transform.parentTransform.owner.activeInHierarchy);

        // OnEnable / OnDisable run down the children that are themselves active.
        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy && !destroyed)
            {
                Engine.Propagate(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Awake, then OnEnable when the object is active; the UI's components sit on a RectTransform.
        public Component AddComponent(Type type)
        {
            // Only RectTransform itself and types in the UnityEngine.UI namespace switch the
            // object to a RectTransform. Other [RequireComponent] attributes are ignored, unlike
            // Unity, which adds the required components first.
            if (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI")
            {
                MakeRect();
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            Component c = Attach(type);
            if (activeInHierarchy)
            {
                Engine.Activate(c);
            }
            return c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        private void MakeRect()
        {
            if (transform is RectTransform)
            {
                return;
            }
            Transform old = transform;
            var rt = new RectTransform { owner = this, parentTransform = old.parentTransform };
            rt.CopyLocal(old);
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children)
            {
                child.parentTransform = rt;
            }
            if (old.parentTransform != null)
            {
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            }
            components[0] = rt;
            transform = rt;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        // Depth first, this object first; inactive objects only when asked.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            // Unity searches the object itself whatever the flag, then its active (or all) children
            var list = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.owner, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.owner.activeInHierarchy)
                {
                    T found = t.owner.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        // Active objects with the tag, in the order they were made.
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>
        /// FindGameObjectsWithTag above returns an empty array for a tag that was never defined,
        /// unlike Unity, which throws. Find compares whole names only, while Unity treats a name
        /// containing '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(g => !g.destroyed && g.name == name && g.activeInHierarchy);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 local;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 scale = Vector3.one;

        internal Transform()
        {
        }

        internal virtual void CopyLocal(Transform from)
        {
            local = from.local;
            localRot = from.localRot;
            scale = from.scale;
        }

        public Vector3 localPosition { get => local; set => local = value; }

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Quaternion localRotation { get => localRot; set => localRot = value; }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 localScale { get => scale; set => scale = value; }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public void SetParent(Transform parent) => SetParent(parent, true);

        // worldPositionStays keeps the world position and rotation; activity changes fire OnEnable / OnDisable.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("Can't make " + name + " a child of its own child");
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = owner.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was != owner.activeInHierarchy)
            {
                Engine.Propagate(owner, !was);
            }
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        // A direct child by name, or a path of names "a/b".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);

        /// <summary>
        /// Iterates a copy taken when the loop starts, so children added, removed or reparented
        /// during a foreach don't change which children it visits. Unity's enumerator instead reads
        /// the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    // anchoredPosition is the localPosition's x and y (anchors and pivot at the parent's centre).
    public class RectTransform : Transform
    {
        private Vector2 size;

        internal RectTransform()
        {
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform rt)
            {
                size = rt.size;
            }
        }

        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

        public Vector2 sizeDelta { get => size; set => size = value; }
    }
}
