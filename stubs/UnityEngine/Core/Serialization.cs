// Stand-in for Unity's serialization: the serialized-field rule (shared by JsonUtility, prefab
// loading and Instantiate), JsonUtility on top of Newtonsoft.Json, and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        /// <summary>
        /// The height is ignored in this stub, unlike Unity, where SpaceAttribute keeps it in a
        /// public height field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is ignored in this stub, unlike Unity, where HeaderAttribute keeps it in
        /// a public header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Only one required type fits here. Unity's RequireComponent also has constructors taking
        /// two or three types, stored in m_Type1 and m_Type2.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    internal static class Serialization
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields, not readonly/const/[NonSerialized], of a serializable type.
        internal static FieldInfo[] GetFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var found)) return found;
                var list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializable(f.FieldType, true))
                            list.Add(f);
                return s_Fields[type] = list.ToArray();
            }
        }

        static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (IsCollection(t, out var elem)) return allowCollection && IsSerializable(elem, false);
            return IsSerializableClass(t);
        }

        // A [Serializable] class or struct of the game (or of a stand-in), not a framework type or delegate.
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsPrimitive
                && !t.IsEnum && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t)
                && !t.ContainsGenericParameters;
        }

        internal static bool IsCollection(Type t, out Type elem)
        {
            elem = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
                : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return elem != null;
        }

        // An empty instance the way Unity makes one: empty array/list, or the parameterless constructor
        // (uninitialized when there is none).
        internal static object CreateEmpty(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static bool NeedsInstance(Type t) { return !t.IsValueType && (IsCollection(t, out _) || IsSerializableClass(t)); }

        // Null serialized fields of [Serializable] class, list or array type get a new empty instance.
        internal static void FillDefaults(object obj, int depth)
        {
            if (obj == null || depth > MaxDepth) return;
            foreach (var f in GetFields(obj.GetType()))
            {
                if (!NeedsInstance(f.FieldType)) continue;
                object v = f.GetValue(obj);
                if (v == null) f.SetValue(obj, v = CreateEmpty(f.FieldType));
                if (IsSerializableClass(f.FieldType)) FillDefaults(v, depth + 1);
            }
        }

        // Deep copy of serialized fields; references to objects in `map` are redirected to their clones.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in GetFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static object CopyValue(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
                return v != null && map != null && map.TryGetValue(v, out var clone) ? clone : v;
            if (v == null) return depth < MaxDepth && NeedsInstance(t) ? CreateEmpty(t) : null;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
            if (IsCollection(t, out var elem))
            {
                var items = (IList)v;
                IList copy = t.IsArray ? Array.CreateInstance(elem, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    var item = CopyValue(items[i], elem, map, depth + 1);
                    if (t.IsArray) copy[i] = item; else copy.Add(item);
                }
                return copy;
            }
            if (depth >= MaxDepth) return t.IsValueType ? v : null;
            // A boxed struct is already a copy; its reference-typed fields still need copying.
            object dst = t.IsValueType ? v : CreateEmpty(v.GetType());
            CopyFields(v, dst, map, depth + 1);
            return dst;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            TypeNameHandling = TypeNameHandling.None,
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            return JsonConvert.DeserializeObject(json, type, s_Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(Serialization.GetFields(objectType));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                var f = (FieldInfo)member;
                p.PropertyName = f.Name;
                p.Readable = p.Writable = true;
                p.Ignored = false;
                p.ValueProvider = new FieldProvider(f);
                if (typeof(Object).IsAssignableFrom(f.FieldType)) p.Converter = ObjectRefConverter.Instance;
                else if (Serialization.IsCollection(f.FieldType, out var elem) && typeof(Object).IsAssignableFrom(elem))
                    p.ItemConverter = ObjectRefConverter.Instance;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType)
                {
                    c.DefaultCreator = () => Serialization.CreateEmpty(objectType);
                    c.DefaultCreatorNonPublic = false;
                }
                c.OnSerializingCallbacks.Add((o, ctx) => (o as ISerializationCallbackReceiver)?.OnBeforeSerialize());
                c.OnDeserializedCallbacks.Add((o, ctx) =>
                {
                    Serialization.FillDefaults(o, 0);
                    (o as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                });
                return c;
            }
        }

        // Unity writes "" for a null string and [] for a null list or array.
        sealed class FieldProvider : IValueProvider
        {
            readonly FieldInfo m_Field;
            public FieldProvider(FieldInfo f) { m_Field = f; }
            public void SetValue(object target, object value) { m_Field.SetValue(target, value); }
            public object GetValue(object target)
            {
                var v = m_Field.GetValue(target);
                if (v != null) return v;
                if (m_Field.FieldType == typeof(string)) return "";
                return Serialization.IsCollection(m_Field.FieldType, out _) ? Serialization.CreateEmpty(m_Field.FieldType) : null;
            }
        }

        // UnityEngine.Object references are not written (null) and are left as they are when read.
        sealed class ObjectRefConverter : JsonConverter
        {
            public static readonly ObjectRefConverter Instance = new ObjectRefConverter();
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            /// <summary>
            /// Unity's JsonUtility writes a UnityEngine.Object reference as an object holding its
            /// instanceID. This stub writes null, so such references never round-trip.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { writer.WriteNull(); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                reader.Skip();
                return existingValue;
            }
        }
    }
}
