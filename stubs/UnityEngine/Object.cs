// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour and ScriptableObject. Lifecycle, copies and destruction run in Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int ms_iNextInstanceId;
        private readonly int m_iInstanceId = ++ms_iNextInstanceId;
        private string m_sName = string.Empty;
        internal bool m_bDestroyed;

        public virtual string name { get { return m_sName; } set { m_sName = value; } }

        public int GetInstanceID() { return m_iInstanceId; }

        /// <summary>
        /// A destroyed object compares equal to null and converts to false, as in the engine.
        /// </summary>
        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsDestroyed; }
        internal virtual bool IsDestroyed { get { return m_bDestroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            bool bNullA = IsNull(a), bNullB = IsNull(b);
            if (bNullA || bNullB)
                return bNullA && bNullB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return m_iInstanceId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Host.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Host.MarkDontDestroyOnLoad(target); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Host.Instantiate(original, parent); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_lComponents)
                        if (c is T found)
                            return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_lComponents = new List<Component>();
        internal bool m_bActiveSelf = true;
        internal bool m_bAsset;
        internal bool m_bDontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_lComponents.Add(new Transform { m_goOwner = this });
            Host.RegisterObject(this);
        }

        public Transform transform { get { return (Transform)m_lComponents[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag is set that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_bActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_bActiveSelf || m_bAsset || m_bDestroyed)
                    return false;
                Transform parent = transform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value)
                return;
            m_bActiveSelf = value;
            Host.SyncLifecycle(this);
        }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Host.FillSerializedDefaults(component);
            Host.AttachComponent(this, component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_lComponents)
                if (c is T found && !c.IsDestroyed)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_lComponents)
                if (c is T found && !c.IsDestroyed)
                    result.Add(found);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// Depth first, this object first; inactive objects are skipped unless asked for.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.m_lChildren)
                CollectInChildren(child.gameObject, includeInactive, result);
        }

        /// <summary>
        /// Calls the method, public or not and without arguments, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in m_lComponents.ToArray())
                if (c is MonoBehaviour && !c.IsDestroyed)
                    Host.SendLifecycleMessage(c, methodName);
        }

        /// <summary>
        /// The name must equal the whole argument, unlike Unity, where a name containing '/' is
        /// read as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.LiveObjects())
                if (go.activeInHierarchy && go.name == name)
                    return go;
            return null;
        }

        /// <summary>
        /// A tag that no live active object carries gives null here, even when it is not a defined
        /// tag, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.LiveObjects())
                if (go.activeInHierarchy && go.tag == tag)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_goOwner;

        internal override bool IsDestroyed { get { return m_bDestroyed || ReferenceEquals(m_goOwner, null) || m_goOwner.m_bDestroyed; } }

        public GameObject gameObject { get { return m_goOwner; } }
        public Transform transform { get { return m_goOwner.transform; } }
        public string tag { get { return m_goOwner.tag; } set { m_goOwner.tag = value; } }
        public override string name { get { return m_goOwner.name; } set { m_goOwner.name = value; } }

        public T GetComponent<T>() { return m_goOwner.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_goOwner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_goOwner.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Transform : Component
    {
        internal Transform m_trParent;
        internal readonly List<Transform> m_lChildren = new List<Transform>();
        private Vector3 m_v3LocalPosition;

        public Transform parent { get { return m_trParent; } set { SetParent(value); } }
        public Transform GetChild(int index) { return m_lChildren[index]; }
        public Transform root { get { return ReferenceEquals(m_trParent, null) ? this : m_trParent.root; } }

        public Vector3 localPosition { get { return m_v3LocalPosition; } set { m_v3LocalPosition = value; } }

        /// <summary>
        /// World position: the parent's plus the local offset (no rotation or scale).
        /// </summary>
        public Vector3 position
        {
            get { return ReferenceEquals(m_trParent, null) ? m_v3LocalPosition : m_trParent.position + m_v3LocalPosition; }
            set { m_v3LocalPosition = ReferenceEquals(m_trParent, null) ? value : value - m_trParent.position; }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 v3World = position;
            if (!ReferenceEquals(m_trParent, null))
                m_trParent.m_lChildren.Remove(this);
            m_trParent = newParent;
            if (!ReferenceEquals(newParent, null))
            {
                newParent.m_lChildren.Add(this);
                if (newParent.gameObject.m_bAsset)
                    Host.MarkAsset(gameObject);
            }
            if (worldPositionStays)
                position = v3World;
            Host.SyncLifecycle(gameObject);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_bEnabled = true;

        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value)
                    return;
                m_bEnabled = value;
                Host.SyncLifecycle(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_bEnabled && !IsDestroyed && m_goOwner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken;
        internal bool m_bOnEnableSent;
        internal bool m_bStarted;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Host.StopCoroutine(routine); }
        public void StopAllCoroutines() { Host.StopAllCoroutines(this); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T instance = new T();
            Host.FillSerializedDefaults(instance);
            return instance;
        }
    }
}
