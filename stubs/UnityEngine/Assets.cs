// Stand-in for the Unity engine, written from what the game's scripts, UIManager and the Player
// call: values, assets, sound, 2D colliders, saved preferences and resources. It is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        /// <summary>
        /// Unity's Vector3 prints all three coordinates; this one prints only x and y, with at most
        /// one decimal.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#})", x, y);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// This only logs the play and makes no sound, unlike Unity's AudioSource.
        /// </summary>
        public void Play()
        {
            string heard = Object.FindObjectOfType<AudioListener>() == null ? " (nothing is heard: no active AudioListener)" : "";
            Engine.Log($"{gameObject.name} plays {clip?.name}{heard}");
        }
    }

    /// <summary>A box of the given size centred on the object; a trigger is told when another box leaves it.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Unity's Collider2D has no size field; a box size belongs to its BoxCollider2D, as a
        /// Vector2.
        /// </summary>
        public Vector3 size;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y;
        }
    }

    /// <summary>Kept in the file PlayerPrefs.txt of the working folder, so values outlive the program.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every SetInt rewrites the whole file here, while Unity's PlayerPrefs writes to disk
            // on Save or when the application quits.
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>Text assets are read from the Resources folder beside the program; prefabs are the ones the host adds.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>For the host: a prefab leaves the scene and becomes an asset at this path.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.transform.Detach();
                go.asset = true;
            }
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset)) return asset as T;
            if (typeof(T) != typeof(TextAsset)) return null;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }

    /// <summary>Fills public fields that are not [NonSerialized]: strings, lists and nested objects.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            return (T)Read(document.RootElement, typeof(T));
        }

        static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.GetString();
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement element in json.EnumerateArray()) list.Add(Read(element, type.GetGenericArguments()[0]));
                return list;
            }
            // Unity's JsonUtility also reads numbers, booleans and enums, and fills private fields
            // marked SerializeField. This stub reads only strings, lists and objects, and only
            // public fields.
            object target = Activator.CreateInstance(type, true);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!field.IsDefined(typeof(NonSerializedAttribute)) && json.TryGetProperty(field.Name, out JsonElement value)) field.SetValue(target, Read(value, field.FieldType));
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return target;
        }
    }
}
