// Stand-in for the Unity engine: objects, game objects, components and behaviours, with Unity's
// null semantics for destroyed objects and its Awake rule.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }

    public class Object
    {
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) PlayerLoop.QueueDestroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, since the argument is cast to one. Unity also
            // accepts a component, cloning its whole game object and returning the matching
            // component.
            return (T)(Object)((GameObject)(Object)original).Copy(null);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            PlayerLoop.Register(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only Awake is sent on activation. Unity also sends OnEnable and OnDisable, which
            // this stub does not send, here or when a behaviour's enabled flag changes.
            m_ActiveSelf = value;
            if (activeInHierarchy) WakeAll();
        }

        private void WakeAll()
        {
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour b) b.Wake();
            foreach (Transform child in transform.Children()) if (child.gameObject.activeSelf) child.gameObject.WakeAll();
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            m_Components.Add(component);
            if (component is Transform t) transform = t;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            if (component is TextMesh && GetComponent<MeshRenderer>() == null) AddComponent<MeshRenderer>();
            if (component is BoxCollider2D box)
            {
                SpriteRenderer r = GetComponent<SpriteRenderer>();
                if (r != null && r.sprite != null) box.size = r.sprite.size;
            }
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.Register(behaviour);
                if (activeInHierarchy) behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_Components)
                if (c is T found && !c.m_Destroyed) return found;
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (Component c in m_Components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (c is MonoBehaviour && m != null) m.Invoke(c, null);
            }
        }

        /// <summary>Copies this object, its components and its children, as Instantiate does.</summary>
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.m_ActiveSelf = m_ActiveSelf;
            copy.tag = tag;
            copy.transform.CopyLocal(transform, parent);
            foreach (Component c in m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component clone = c.Clone();
                copy.Attach(clone);
                if (clone is MonoBehaviour b) PlayerLoop.Register(b);
                if (clone is ParticleSystem p) p.Play();
            }
            foreach (Transform child in transform.Children()) child.gameObject.Copy(copy.transform);
            if (copy.activeInHierarchy) copy.WakeAll();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }

        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        internal override Component Clone()
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone();
            clone.m_Awoken = clone.m_Started = false;
            return clone;
        }

        internal void Wake()
        {
            if (m_Awoken) return;
            m_Awoken = true;
            PlayerLoop.Call(this, "Awake");
        }
    }

    public class Animator : Behaviour { }
}
