// Plain stand-in for the Unity engine: vectors, time, input, randomness, logging, JSON, and resources read from files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>
        /// Moves at most maxDistanceDelta towards target, landing exactly on it when it is that close.
        /// </summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var distance = (target - current).ToNumerics().Length();
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString() => FormattableString.Invariant($"({this.x:F2}, {this.y:F2}, {this.z:F2})");

        internal Numerics.Vector3 ToNumerics() => new Numerics.Vector3(this.x, this.y, this.z);
        internal static Vector3 From(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        /// <summary>
        /// The maximum is never returned here, since NextDouble stays below 1; Unity's float Range
        /// can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        P
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>Set by the host before the scripts run.</summary>
        public static string persistentDataPath { get; set; }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also sets public properties, which Unity's JsonUtility leaves alone.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Reads the folder Resources beside the program: a .prefab file gives a GameObject, any other file a TextAsset.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            // A missing folder throws DirectoryNotFoundException here, while Unity's
            // Resources.Load returns null for a path it cannot find.
            var file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            if (file.EndsWith(".prefab"))
            {
                return ReadPrefab(File.ReadAllLines(file));
            }
            return new TextAsset { text = File.ReadAllText(file) };
        }

        /// <summary>
        /// One object a line, indented one space a level under its parent: its name, then #tag and full
        /// type names of its components. The prefab stays out of the scene.
        /// </summary>
        private static GameObject ReadPrefab(string[] lines)
        {
            var path = new List<GameObject>();
            foreach (var line in lines.Where(l => l.Trim().Length > 0))
            {
                var depth = line.Length - line.TrimStart().Length;
                var words = line.Trim().Split(' ');
                var gameObject = new GameObject(words[0]);
                foreach (var word in words.Skip(1))
                {
                    if (word.StartsWith("#"))
                    {
                        gameObject.tag = word.Substring(1);
                    }
                    else
                    {
                        gameObject.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(word)).First(t => t != null));
                    }
                }
                path.RemoveRange(depth, path.Count - depth);
                gameObject.transform.SetParent(depth == 0 ? null : path[depth - 1].transform);
                path.Add(gameObject);
            }
            Engine.roots.Remove(path[0].transform);
            return path[0];
        }
    }
}
