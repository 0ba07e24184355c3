/*
 * Stand-in for the Unity engine's assets and Resources: Resources.Load reads the Resources folder
 * beside the program, matching paths without extension and case-insensitively. A .png gives a
 * Texture (a Sprite when one is asked for), a .wav an AudioClip, a .csv or .txt a TextAsset and a
 * .prefab an empty GameObject that stays out of the scene until it is instantiated.
 */
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Read(Locate(path, false), typeof(Object));

        public static T Load<T>(string path) where T : Object => Read(Locate(path, false), typeof(T)) as T;

        /// <summary>Every asset of type T in the folder at path.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Locate(path, true);
            if (folder == null) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f).Select(f => Read(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        public static void UnloadUnusedAssets() { }

        /// <summary>The file (or folder) whose path matches, ignoring case and extension, or null.</summary>
        static string Locate(string path, bool folder)
        {
            string current = Root;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length && current != null; i++)
            {
                bool last = i == parts.Length - 1;
                var entries = last && !folder ? Directory.GetFiles(current) : Directory.GetDirectories(current);
                current = entries.FirstOrDefault(e => string.Equals(last && !folder ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
            }
            return current;
        }

        static Object Read(string file, Type type)
        {
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": return type == typeof(Sprite) ? new Sprite { name = name } : new Texture { name = name };
                case ".wav": return new AudioClip { name = name };
                case ".csv":
                case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".prefab": return new GameObject(name, false);
                default: return null;
            }
        }
    }
}
