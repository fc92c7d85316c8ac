/*
 * Stands in for Unity's engine (UnityEngine): the platform (Application, Debug, Screen,
 * QualitySettings, Handheld, Resources, Time, Input) and the attributes and enums the scripts name.
 */
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Platform services keep their state in static fields or read it from EngineLoop. Debug writes
    /// each message to the console, then raises Application.logMessageReceived.
    /// </summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get { return EngineLoop.Platform; } }
        public static bool isPlaying { get { return true; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get { return EngineLoop.PersistentDataPath; } }

        /// <summary>
        /// Unlike Unity, nothing is opened here: the URL is only logged and recorded in
        /// EngineLoop.OpenedUrls.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            EngineLoop.OpenedUrls.Add(url);
        }

        internal static void Raise(string message, LogType type)
        {
            // The stack trace passed to listeners is always empty in this stub, while Unity passes
            // the trace of the logged message.
            if (logMessageReceived != null) logMessageReceived(message, string.Empty, type);
        }
    }

    public static class Debug
    {
        private static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? string.Empty : "[" + type + "] ") + text);
            Application.Raise(text, type);
        }

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
    }

    public static class Screen
    {
        public static int width = 768;
        public static int height = 1024;
        public static bool showCursor = true;
        public static bool fullScreen;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        private static int level = 3;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class Handheld
    {
        /// <summary>
        /// No movie plays in this stub: the path is logged and recorded, and the call always
        /// returns true.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path);
            EngineLoop.PlayedMovies.Add(path);
            return true;
        }
    }

    public class TextAsset : Object
    {
        internal byte[] data;

        public byte[] bytes { get { return data; } }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Application.dataPath + "/Resources/" + path;
            foreach (string ext in new[] { ".xml", ".txt", ".bytes", ".png", ".jpg" })
            {
                if (!File.Exists(file + ext)) continue;
                byte[] data = File.ReadAllBytes(file + ext);
                Object asset;
                if (ext == ".png" || ext == ".jpg")
                {
                    var texture = new Texture2D(2, 2);
                    texture.LoadImage(data);
                    asset = texture;
                }
                else
                {
                    asset = new TextAsset { data = data };
                }
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }

        // Loads are not cached, so there is nothing to release.
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return EngineLoop.keys.Contains(key); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string name) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum HideFlags { None = 0, HideInHierarchy = 1 }
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
    public enum Space { World, Self }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum TextureWrapMode { Clamp = 1 }
    public enum AudioType { UNKNOWN = 0 }
    public enum ScreenOrientation { Portrait = 1, Landscape = 3 }
    public enum FullScreenMovieControlMode { Full = 0 }
    public enum FullScreenMovieScalingMode { AspectFit = 1 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }
}
