// Plain stand-ins for the Unity engine's Time, Input, Screen, Application, Debug and Resources,
// not the engine itself: values that move with Host frames or that the host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time, s_Realtime;

        /// <summary>Game time in seconds; moves only with Host frames.</summary>
        public static float time => (float)s_Time;
        /// <summary>1/60 in a frame, fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => (float)s_Realtime;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            s_Time = s_Realtime = 0;
            deltaTime = Engine.FrameTime;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Mouse state comes from Host.SetMouse; Down/Up compare it with the previous frame's.</summary>
    public class Input
    {
        internal static bool s_Pressed, s_PrevPressed;
        static Touch[] s_Touches = Array.Empty<Touch>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button) => button == 0 && s_Pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Pressed && !s_PrevPressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !s_Pressed && s_PrevPressed;

        /// <summary>The current touches; the setter is the host's (not Unity's).</summary>
        public static Touch[] touches
        {
            get => s_Touches;
            set => s_Touches = value ?? Array.Empty<Touch>();
        }

        public static int touchCount => s_Touches.Length;

        internal static void Reset()
        {
            s_Pressed = s_PrevPressed = false;
            mousePosition = Vector3.zero;
            s_Touches = Array.Empty<Touch>();
        }
    }

    /// <summary>Screen size and density; the setters are the host's (defaults 720 x 1280, 320 dpi).</summary>
    public sealed class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 320f;

        internal static void Reset() { width = 720; height = 1280; dpi = 320f; }
    }

    public sealed class Application
    {
        /// <summary>False by default (a device); the host may set it to read the mouse instead of touches.</summary>
        public static bool isEditor { get; set; }
    }

    /// <summary>Writes to standard error, so standard output stays the game's.</summary>
    public class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>
    /// Load(path) gives a blank prefab (out of the scene, a SpriteRenderer with no sprite) named after
    /// the path's last segment when Resources/PATH.prefab exists next to the running program, else null.
    /// The same path gives the same object until Host.Reset.
    /// </summary>
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (s_Cache.TryGetValue(path, out var cached) && cached) return cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file)) return null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            var go = new GameObject(name, false, false);
            Engine.AddComponent(go, typeof(SpriteRenderer), false);
            s_Cache[path] = go;
            return go;
        }

        public static T Load<T>(string path) where T : Object
        {
            var o = Load(path);
            if (o is T t) return t;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(Object)go.GetComponent(typeof(T));
            return null;
        }

        /// <summary>Nothing is held but the path cache, which stays valid; nothing to unload.</summary>
        public static void UnloadUnusedAssets() { }

        internal static void Reset() => s_Cache.Clear();
    }
}
