// Stand-in for UnityEngine's AssetBundle and its async requests. A bundle file is this stand-in's
// own JSON format:
//   {"assets": [ asset, ... ]}
//   asset: {"type": "GameObject" | "AudioClip" | "Sprite" | "TextAsset", "name": "..."}
//     TextAsset: "text": "...";  AudioClip and Sprite: name only.
//     GameObject (a prefab, children have the same shape):
//       "active" (default true), "rect" (true = RectTransform), optional "position" (local),
//       "localScale", "anchoredPosition", "sizeDelta", "anchorMin", "anchorMax", "pivot"
//       (vectors as {"x":..,"y":..} or [x, y]),
//       "components": [{"type": "<type name>", "enabled": true, "fields": {"<field>": value}}],
//       "children": [ ... ]
//   Component types resolve by full name across loaded assemblies, then by unique simple name.
//   Field values follow the serialized-field rules; enums take a number or a member name; a
//   UnityEngine.Object field (or list/array element) takes {"ref": "Child/Path"} (from the prefab
//   root, "" = the root: the GameObject, its Transform or its component of the field's type) or
//   {"asset": "Name"} (another asset of this bundle).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Only 0 until done and 1 after, unlike Unity, which reports progress in between while
        /// loading.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundleRequest : ResourceRequest { }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    public class AssetBundle : Object
    {
        readonly List<Object> m_Assets = new List<Object>();

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest();
            EngineLoop.AddPendingOperation(() =>
            {
                request.m_Bundle = LoadFromFile(path);
                request.m_IsDone = true;
            });
            return request;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            try
            {
                var bundle = new AssetBundle { name = Path.GetFileName(path), m_IsAsset = true };
                new BundleReader(bundle, JObject.Parse(File.ReadAllText(path))).Read();
                return bundle;
            }
            catch (Exception e)
            {
                // Any read or parse error ends in a logged error and null, as Unity's LoadFromFile
                // gives null for a file it cannot load.
                Debug.LogError("Unable to open archive file: " + path + " (" + e.Message + ")");
                return null;
            }
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            foreach (var a in m_Assets)
            {
                if (!string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase)) continue;
                if (type.IsInstanceOfType(a)) return a;
                if (a is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest();
            EngineLoop.AddPendingOperation(() =>
            {
                request.m_Asset = LoadAsset(name, type);
                request.m_IsDone = true;
            });
            return request;
        }

        sealed class BundleReader
        {
            readonly AssetBundle m_Bundle;
            readonly JObject m_Json;
            readonly List<(Component comp, JObject fields, GameObject root)> m_Fields = new List<(Component, JObject, GameObject)>();

            public BundleReader(AssetBundle bundle, JObject json) { m_Bundle = bundle; m_Json = json; }

            public void Read()
            {
                foreach (JObject a in (JArray)m_Json["assets"])
                {
                    string type = (string)a["type"], name = (string)a["name"];
                    Object asset;
                    switch (type)
                    {
                        case "GameObject": asset = ReadGameObject(a, null); break;
                        case "Sprite": asset = new Sprite(); break;
                        case "AudioClip": asset = new AudioClip(); break;
                        case "TextAsset": asset = new TextAsset((string)a["text"] ?? ""); break;
                        default: throw new FormatException("unknown asset type '" + type + "'");
                    }
                    asset.name = name;
                    asset.m_IsAsset = true;
                    m_Bundle.m_Assets.Add(asset);
                }
                // Fields are set once every asset and prefab hierarchy exists, so references resolve.
                foreach (var (comp, fields, root) in m_Fields)
                {
                    foreach (var f in Serialization.GetFields(comp.GetType()))
                        if (fields.TryGetValue(f.Name, out var token)) f.SetValue(comp, ReadValue(token, f.FieldType, f.GetValue(comp), root));
                    foreach (var p in fields.Properties())
                        if (Array.Find(Serialization.GetFields(comp.GetType()), f => f.Name == p.Name) == null)
                            Debug.LogWarning("Asset bundle: " + comp.GetType().Name + " has no serialized field '" + p.Name + "'");
                }
                foreach (var (comp, _, _) in m_Fields)
                    if (comp is ISerializationCallbackReceiver r) EngineLoop.Guard(r.OnAfterDeserialize);
            }

            GameObject ReadGameObject(JObject j, GameObject root)
            {
                var go = new GameObject((string)j["name"] ?? "GameObject", false);
                root = root ?? go;
                go.m_ActiveSelf = (bool?)j["active"] ?? true;
                if ((bool?)j["rect"] == true) go.ReplaceTransformWithRect();
                var t = go.transform;
                t.m_LocalPosition = ReadVector(j["position"], t.m_LocalPosition);
                t.m_LocalScale = ReadVector(j["localScale"], t.m_LocalScale);
                if (t is RectTransform rt)
                {
                    rt.anchoredPosition = ReadVector(j["anchoredPosition"], rt.anchoredPosition);
                    rt.m_SizeDelta = ReadVector(j["sizeDelta"], rt.m_SizeDelta);
                    rt.m_AnchorMin = ReadVector(j["anchorMin"], rt.m_AnchorMin);
                    rt.m_AnchorMax = ReadVector(j["anchorMax"], rt.m_AnchorMax);
                    rt.m_Pivot = ReadVector(j["pivot"], rt.m_Pivot);
                }
                var claimed = new HashSet<Component>();
                if (j["components"] is JArray comps)
                    foreach (JObject cj in comps)
                    {
                        string typeName = (string)cj["type"];
                        var type = TypeByName(typeName);
                        if (type == null || !typeof(Component).IsAssignableFrom(type))
                        {
                            Debug.LogError("Asset bundle: unknown component type '" + typeName + "' on " + go.name);
                            continue;
                        }
                        if (typeof(Transform).IsAssignableFrom(type))
                        {
                            if (type == typeof(RectTransform) && !(go.transform is RectTransform)) go.ReplaceTransformWithRect();
                            continue;
                        }
                        // A component already added through [RequireComponent] is reused once.
                        Component c = null;
                        foreach (var existing in go.m_Components)
                            if (existing.GetType() == type && claimed.Add(existing)) { c = existing; break; }
                        if (c == null) { c = go.AddComponent(type); claimed.Add(c); }
                        if (c is Behaviour b) b.m_Enabled = (bool?)cj["enabled"] ?? true;
                        if (cj["fields"] is JObject fields) m_Fields.Add((c, fields, root));
                    }
                if (j["children"] is JArray children)
                    foreach (JObject ch in children) ReadGameObject(ch, root).transform.LinkParent(go.transform);
                return go;
            }

            static Vector3 ReadVector(JToken t, Vector3 fallback)
            {
                if (t == null) return fallback;
                if (t is JArray a) return new Vector3((float)a[0], (float)a[1], a.Count > 2 ? (float)a[2] : fallback.z);
                return new Vector3((float?)t["x"] ?? 0f, (float?)t["y"] ?? 0f, (float?)t["z"] ?? fallback.z);
            }

            object ReadValue(JToken token, Type type, object existing, GameObject root)
            {
                if (typeof(Object).IsAssignableFrom(type)) return ReadReference(token, type, root);
                if (token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
                if (type.IsEnum)
                    return token.Type == JTokenType.String ? Enum.Parse(type, (string)token, true) : Enum.ToObject(type, (long)token);
                if (type.IsPrimitive || type == typeof(string)) return token.ToObject(type);
                if (Serialization.IsCollection(type, out var elem))
                {
                    var items = (JArray)token;
                    IList list = type.IsArray ? Array.CreateInstance(elem, items.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < items.Count; i++)
                    {
                        var v = ReadValue(items[i], elem, null, root);
                        if (type.IsArray) list[i] = v; else list.Add(v);
                    }
                    return list;
                }
                // A [Serializable] class or struct: fields given in the JSON (by name, or in order for an array).
                object obj = existing ?? Serialization.CreateEmpty(type);
                var fields = Serialization.GetFields(type);
                for (int i = 0; i < fields.Length; i++)
                {
                    var ft = token is JArray arr ? (i < arr.Count ? arr[i] : null) : token[fields[i].Name];
                    if (ft != null) fields[i].SetValue(obj, ReadValue(ft, fields[i].FieldType, fields[i].GetValue(obj), root));
                }
                (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                return obj;
            }

            Object ReadReference(JToken token, Type type, GameObject root)
            {
                if (token.Type == JTokenType.Null) return null;
                Object target = null;
                if (token["ref"] != null)
                {
                    var t = root.transform.Find((string)token["ref"]);
                    if ((object)t == null) throw new FormatException("no object at path '" + token["ref"] + "' in prefab " + root.name);
                    target = t.gameObject;
                }
                else if (token["asset"] != null)
                {
                    target = m_Bundle.LoadAsset((string)token["asset"], typeof(Object));
                    if ((object)target == null) throw new FormatException("no asset '" + token["asset"] + "' in bundle");
                }
                if (target is GameObject go && !type.IsInstanceOfType(go))
                    target = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type);
                if ((object)target == null || !type.IsInstanceOfType(target))
                    throw new FormatException("reference " + token.ToString(Newtonsoft.Json.Formatting.None) + " is not a " + type.Name);
                return target;
            }
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type TypeByName(string name)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out var found)) return found;
                Type bySimple = null;
                int simpleCount = 0;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                    {
                        if (t == null) continue;
                        if (t.FullName == name) return s_Types[name] = t;
                        if (t.Name == name && typeof(Component).IsAssignableFrom(t)) { bySimple = t; simpleCount++; }
                    }
                }
                return s_Types[name] = simpleCount == 1 ? bySimple : null;
            }
        }
    }
}
