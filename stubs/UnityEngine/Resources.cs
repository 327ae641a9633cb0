// Stand-in for the Unity engine: Resources loads the game's data from Resources/ beside the program.
// An asset is <path>.json (key m_Script names its class, the other keys its fields), <path>.png (a
// texture, or a sprite of it) or <path>.ttf (a font). The same path gives the same object; a
// missing path gives null. An asset is named by its file name, an image by its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            string key = (type == typeof(Sprite) ? "sprite:" : "") + path;
            if (s_Loaded.TryGetValue(key, out Object loaded)) return loaded;

            Object asset = null;
            if (File.Exists(file + ".json")) asset = ReadAsset(file + ".json");
            else if (File.Exists(file + ".png"))
            {
                asset = type == typeof(Sprite) ? new Sprite((Texture2D)Load(path, typeof(Texture2D))) : ReadPng(file + ".png");
            }
            else if (File.Exists(file + ".ttf")) asset = new Font();
            if (asset == null) return null;
            if (!(asset is Sprite)) asset.name = asset is Texture2D ? path : Path.GetFileName(path);
            s_Loaded[key] = asset;
            return asset;
        }

        public static void UnloadUnusedAssets() { }

        public static void UnloadAsset(Object asset) { }

        internal static void Clear() { s_Loaded.Clear(); }

        /// <summary>Width and height from the PNG header; the pixels are not needed.</summary>
        private static Texture2D ReadPng(string file)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file)) stream.ReadExactly(header, 0, 24);
            int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
            int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            return new Texture2D(width, height);
        }

        private static Object ReadAsset(string file)
        {
            using JsonDocument document = JsonDocument.Parse(File.ReadAllText(file));
            string script = document.RootElement.GetProperty("m_Script").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.Name == script && typeof(ScriptableObject).IsAssignableFrom(t));
            return (Object)Read(document.RootElement, type);
        }

        /// <summary>Builds a value as Unity's serializer does: fields by name, no constructor where there is none to run.</summary>
        private static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (type == typeof(int) || type == typeof(float)) return Convert.ChangeType(json.GetDouble(), type);
            if (type == typeof(Color)) return new Color(Number(json, "r", 0f), Number(json, "g", 0f), Number(json, "b", 0f), Number(json, "a", 1f));
            if (type == typeof(Vector3)) return new Vector3(Number(json, "x", 0f), Number(json, "y", 0f), Number(json, "z", 0f));
            if (type == typeof(Vector2)) return new Vector2(Number(json, "x", 0f), Number(json, "y", 0f));
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type)) return Load(json.GetString(), type);
            if (type.IsArray)
            {
                JsonElement[] items = json.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; ++i) array.SetValue(Read(items[i], type.GetElementType()), i);
                return array;
            }

            object value = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (JsonProperty property in json.EnumerateObject())
            {
                FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) field.SetValue(value, Read(property.Value, field.FieldType));
            }
            return value;
        }

        private static float Number(JsonElement json, string name, float missing)
        {
            return json.TryGetProperty(name, out JsonElement v) ? (float)v.GetDouble() : missing;
        }
    }
}
