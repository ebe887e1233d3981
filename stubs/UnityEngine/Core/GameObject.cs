// Stand-in for UnityEngine.GameObject: component list (Transform first), activation, lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        internal bool m_Dying;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            m_NameRaw = name;
            m_InScene = inScene;
            m_IsAsset = !inScene;
            CreateComponent(typeof(Transform));
            if (inScene) EngineLoop.s_Objects.Add(this);
        }

        public Transform transform { get { return m_Components.Count > 0 ? m_Components[0] as Transform : null; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_InScene || !m_Alive || m_Dying || !m_ActiveSelf) return false;
                var p = transform.m_Parent;
                return (object)p == null || p.gameObject.activeInHierarchy;
            }
        }

        // activeSelf of this object and its parents, ignoring whether it is in the scene (prefab lookups).
        internal bool ActiveChain
        {
            get { return m_ActiveSelf && ((object)transform.m_Parent == null || transform.m_Parent.gameObject.ActiveChain); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.UpdateState(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            // A destroyed GameObject logs an error here and gives null, where Unity throws a
            // MissingReferenceException.
            if (!m_Alive) { Debug.LogError("Cannot add a component to a destroyed GameObject"); return null; }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != componentType && (object)GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransformWithRect();
                return componentType.IsInstanceOfType(transform) ? transform : null;
            }
            // DisallowMultipleComponent is not checked, so a second component of such a type is
            // always added, where Unity refuses it.
            var c = CreateComponent(componentType);
            if (m_InScene && c is Behaviour b)
            {
                EngineLoop.s_Behaviours.Add(b);
                EngineLoop.UpdateState(b);
            }
            return c;
        }

        internal Component CreateComponent(Type t)
        {
            var c = (Component)Construct(t, o => ((Component)o).m_GameObject = this);
            m_Components.Add(c);
            Serialization.FillDefaults(c, 0);
            return c;
        }

        internal void ReplaceTransformWithRect()
        {
            var old = transform;
            var rt = (RectTransform)Construct(typeof(RectTransform), o => ((Component)o).m_GameObject = this);
            rt.CopyFrom(old);
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            if ((object)old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            m_Components[0] = rt;
            old.m_Alive = false;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (c.m_Alive && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c.m_Alive && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list, false);
            return list.ToArray();
        }

        static bool Collect<T>(GameObject go, List<T> list, bool firstOnly)
        {
            if (!go.ActiveChain) return false;
            foreach (var c in go.m_Components)
                if (c.m_Alive && c is T t) { list.Add(t); if (firstOnly) return true; }
            foreach (var ch in go.transform.m_Children)
                if (Collect(ch.gameObject, list, firstOnly)) return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; (object)t != null; t = t.m_Parent)
            {
                if (!t.gameObject.ActiveChain) continue;
                foreach (var c in t.gameObject.m_Components)
                    if (c.m_Alive && c is T found) return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var go in EngineLoop.s_Objects)
                {
                    if ((object)go.transform.m_Parent != null || go.name != rootName) continue;
                    var t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                    if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in EngineLoop.s_Objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
