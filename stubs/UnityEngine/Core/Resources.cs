// Stand-in for UnityEngine's Resources and the plain asset types (ScriptableObject, TextAsset,
// Sprite, AudioClip). Resources reads files under Resources/ beside the running program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Construct(type);
            Serialization.FillDefaults(so, 0);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
    }

    // Art and sound are blank placeholders: a name and nothing else.
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes" };
        static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Only .txt, .json and .bytes files are tried, in that order, and the first that yields an
        /// object is returned. Unity also loads prefabs, textures, audio and other imported assets,
        /// and reads text assets from more extensions than these three.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string basePath = Path.Combine(Root, path);
            foreach (var ext in s_TextExtensions)
            {
                var obj = LoadFile(basePath + ext, systemTypeInstance);
                if (obj != null) return obj;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var file in files)
                if (LoadFile(file, typeof(T)) is T asset) list.Add(asset);
            return list.ToArray();
        }

        // A TextAsset from a text file, or a ScriptableObject of the asked type from a .json of its fields.
        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (Array.IndexOf(s_TextExtensions, ext) < 0 || !File.Exists(file)) return null;
            bool asText = type.IsAssignableFrom(typeof(TextAsset));
            // Unity keeps ScriptableObject assets as .asset files in its own serialized format.
            // This stub reads them only from a .json file of their fields.
            bool asScriptable = typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && ext == ".json";
            if (!asText && !asScriptable) return null;
            var key = (Path.GetFullPath(file), type);
            if (s_Loaded.TryGetValue(key, out var cached) && cached) return cached;
            Object asset;
            if (asText) asset = new TextAsset(File.ReadAllBytes(file));
            else
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                asset = so;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            asset.m_IsAsset = true;
            return s_Loaded[key] = asset;
        }
    }
}
