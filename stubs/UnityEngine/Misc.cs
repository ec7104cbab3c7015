// Stand-in for the rest of UnityEngine that the scripts call: Debug, Application, Input, Random,
// PlayerPrefs (kept in a file beside the program), Resources (the game's Resources folder beside
// the program), Camera, the renderers and meshes, AudioSource and ParticleSystem. Nothing is drawn
// or heard. It is not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false here, while Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogErrorFormat(string format, params object[] args) { Console.Error.WriteLine(format, args); }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static event Action quitting;
        /// <summary>
        /// This only raises quitting and then returns, so the program keeps running; Unity's player
        /// shuts down.
        /// </summary>
        public static void Quit() { if (quitting != null) quitting(); }
    }

    public enum KeyCode { Escape = 27 }

    /// <summary>There is no keyboard: no key goes down.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// Never returns max itself, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys
        {
            get
            {
                if (keys == null)
                    keys = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                return keys;
            }
        }

        public static bool HasKey(string key) { return Keys.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Keys.TryGetValue(key, out string value) ? value : defaultValue; }
        /// <summary>
        /// Every SetString writes the whole file at once; Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Keys[key] = value; Save(); }
        public static void DeleteAll() { Keys.Clear(); Save(); }
        public static void Save() { File.WriteAllText(path, JsonConvert.SerializeObject(Keys)); }
    }

    public static class Resources
    {
        static string Folder(string path) { return Path.Combine(AppContext.BaseDirectory, "Resources", path); }

        /// <summary>An AudioClip for each file in the folder; an asset from a .json file of its fields.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (!Directory.Exists(Folder(path))) return new T[0];
            return Directory.GetFiles(Folder(path)).OrderBy(f => f).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f))))
                .Where(a => a != null).ToArray();
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(AudioClip))
                return Directory.GetFiles(Path.GetDirectoryName(Folder(path)), Path.GetFileName(path) + ".*").Any() ? new AudioClip { name = Path.GetFileName(path) } as T : null;
            if (!File.Exists(Folder(path) + ".json")) return null;
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            JsonConvert.PopulateObject(File.ReadAllText(Folder(path) + ".json"), asset, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            return asset;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
    }

    public class Mesh : Object { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        /// <summary>The box that the drawn mesh fills, in the object's own space.</summary>
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds { get { return Bounds.InWorld(transform, localBounds); } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, because no playback time passes for the clip; in Unity
        /// it turns false when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float time { get; private set; }

        public void Play(bool withChildren = true) { ForEach(withChildren, p => p.isPlaying = true); }
        public void Stop(bool withChildren = true) { ForEach(withChildren, p => p.isPlaying = false); }
        public void Simulate(float t) { time = t; }

        void ForEach(bool withChildren, Action<ParticleSystem> action)
        {
            foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) action(p);
        }
    }
}
