// Stand-in for Unity's UnityEngine small services: Time, Screen, Application, SystemInfo, Random, Debug, LayerMask, RenderSettings, enums, attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Returns simulated unscaled time, so it does not move between frames. Unity's value is
        /// wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return scale; } set { scale = value; } }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * scale;
            time += deltaTime;
        }
        internal static void Reset() { scale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; fixedDeltaTime = 0.02f; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, whereas Unity reports the actual screen or window resolution.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Taken from the RUNNER_PLATFORM environment variable, or WindowsPlayer when it is unset,
        /// whereas Unity reports the platform it runs on. A name that is not in the enum makes
        /// Enum.Parse throw while the class initialises.
        /// </summary>
        static readonly RuntimePlatform runtimePlatform = ReadPlatform();
        public static RuntimePlatform platform { get { return runtimePlatform; } }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        static RuntimePlatform ReadPlatform()
        {
            string s = Environment.GetEnvironmentVariable("RUNNER_PLATFORM");
            return string.IsNullOrEmpty(s) ? RuntimePlatform.WindowsPlayer : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), s);
        }

        // Sends OnApplicationQuit to every behaviour, saves the prefs and tells the host to stop.
        public static void Quit()
        {
            if (EngineLoop.QuitRequested) return;
            foreach (GameObject go in EngineLoop.AllObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Call(mb, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        // A stable id kept beside the PlayerPrefs file.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(PlayerPrefs.Folder, "device_id");
                if (File.Exists(file)) return File.ReadAllText(file).Trim();
                string id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(PlayerPrefs.Folder);
                File.WriteAllText(file, id);
                return id;
            }
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Unity includes max in the float range and 1 in value. NextDouble stays below 1, so here
        /// max and 1 are never returned.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class Debug
    {
        public static bool Quiet;
        public static void Log(object message) { if (!Quiet) Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { LogError(e); }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Item", "Player" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f);
        public static float fogStartDistance { get; set; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// The types are ignored here, so AddComponent adds no required components, unlike Unity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
