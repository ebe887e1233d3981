// Stand-in for UnityEngine.Object: identity, Unity's null semantics for destroyed objects,
// Instantiate (hierarchy clone with inner references remapped), Destroy, FindObject(s)OfType.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int m_InstanceID;
        string m_Name;
        internal bool m_Alive;
        internal bool m_IsAsset; // loaded from a bundle or Resources: not in the scene, never destroyed

        public Object()
        {
            if (m_InstanceID == 0) m_InstanceID = --s_NextId;
            // A component made with `new` instead of AddComponent has no engine side: it is null.
            if (!(this is Component c) || (object)c.m_GameObject != null) m_Alive = true;
        }

        public string name
        {
            get { return this is Component c ? ((object)c.m_GameObject == null ? null : c.m_GameObject.m_Name) : m_Name; }
            set { if (this is Component c) { if ((object)c.m_GameObject != null) c.m_GameObject.m_Name = value; } else m_Name = value; }
        }

        internal string m_NameRaw { set { m_Name = value; } }

        public int GetInstanceID() { return m_InstanceID; }

        static bool IsNull(Object o) { return (object)o == null || !o.m_Alive; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString() { return m_Alive ? name + " (" + GetType().FullName + ")" : "null"; }

        // Object creation that runs the constructor after the engine side is attached.
        internal static object Construct(Type t, Action<object> attach = null)
        {
            object o = RuntimeHelpers.GetUninitializedObject(t);
            attach?.Invoke(o);
            var ctor = t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null) throw new MissingMethodException(t.FullName + " has no parameterless constructor");
            ctor.Invoke(o, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null);
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if ((object)original == null || !original.m_Alive)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneHierarchy(go, out _);
            if (original is Component comp)
            {
                CloneHierarchy(comp.gameObject, out var map);
                return (Object)map[comp];
            }
            Object copy;
            if (original is ScriptableObject)
            {
                copy = ScriptableObject.CreateInstance(original.GetType());
                Serialization.CopyFields(original, copy, null);
            }
            else
            {
                // Unity's copy of such an asset carries only its serialized data. This member-wise
                // clone copies every field, serialized or not, and the copy shares each
                // reference-typed value with the original.
                copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = --s_NextId;
                copy.m_IsAsset = false;
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneHierarchy(GameObject original, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneShell(original, map, pairs);
            root.m_NameRaw = original.name + "(Clone)";
            foreach (var (src, dst) in pairs) Serialization.CopyFields(src, dst, map);
            foreach (var (src, dst) in pairs)
                if (dst is ISerializationCallbackReceiver r) EngineLoop.Guard(r.OnAfterDeserialize);
            EngineLoop.BringIntoScene(root);
            return root;
        }

        static GameObject CloneShell(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                if (!c.m_Alive) continue;
                Component d;
                if (c is Transform t)
                {
                    if (t is RectTransform) go.ReplaceTransformWithRect();
                    d = go.transform;
                    go.transform.CopyFrom(t);
                }
                else
                {
                    d = go.CreateComponent(c.GetType());
                    if (c is Behaviour b) ((Behaviour)d).m_Enabled = b.m_Enabled;
                    pairs.Add((c, d));
                }
                map[c] = d;
            }
            foreach (var child in src.transform.m_Children)
            {
                var cg = CloneShell(child.gameObject, map, pairs);
                cg.transform.LinkParent(go.transform);
            }
            return go;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj) || obj.m_IsAsset) return;
            if (obj is Component c && c.gameObject.m_IsAsset) return;
            EngineLoop.ScheduleDestroy(obj, Time.time + t);
        }

        /// <summary>
        /// Unity marks the object so that it survives scene loads and moves its root into a
        /// separate DontDestroyOnLoad scene. This stub's empty body leaves the object where it is.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // There is one scene and it is never unloaded: nothing to do.
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in EngineLoop.FindAll(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in EngineLoop.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }
}
