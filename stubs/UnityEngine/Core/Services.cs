// Stand-in for the Unity engine (UnityEngine): Application, Input, Time, Screen, Camera, Resources, Debug and the script attributes. Draws and plays nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Loads at the end of the frame; an unknown name logs an error and loads nothing.</summary>
        public static void LoadLevel(string name)
        {
            if (Player.Known(name))
            {
                Player.pendingLoad = name;
            }
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            if (Player.Known(name))
            {
                Player.loads.Add(op);
            }
            return op;
        }

        /// <summary>
        /// Only logs the address, where Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("[Application] open " + url);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
    }

    /// <summary>One touch at most (touch 0), set by Player.SetTouch; keys set by Player.PressKey.</summary>
    public static class Input
    {
        internal static Touch? next;
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static Touch? touch;
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();
        static Vector3 mouse;

        internal static void BeginFrame()
        {
            if (next.HasValue)
            {
                touch = next;
                next = null;
            }
            if (touch.HasValue)
            {
                mouse = touch.Value.position;
            }
            up = down;
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            if (touch.HasValue)
            {
                TouchPhase phase = touch.Value.phase;
                touch = phase == TouchPhase.Ended || phase == TouchPhase.Canceled ? (Touch?)null : new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
            }
        }

        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !touch.HasValue)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touch.Value;
        }

        public static Touch[] touches { get { return touch.HasValue ? new[] { touch.Value } : new Touch[0]; } }

        /// <summary>True on the one frame a key is down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        /// <summary>Follows touch 0, as on a phone.</summary>
        public static Vector3 mousePosition { get { return mouse; } }
    }

    /// <summary>Game time only: 60 frames to a second, fixed steps of 0.02 s.</summary>
    public static class Time
    {
        /// <summary>
        /// These frame lengths are fixed whatever real time passes, unlike Unity, which measures
        /// each frame.
        /// </summary>
        public static float deltaTime { get { return Player.inFixed ? 0.02f : 1f / 60f; } }

        public static float fixedTime { get { return Player.fixedSteps * 0.02f; } }

        public static float time { get { return Player.inFixed ? fixedTime : (float)Player.time; } }
    }

    /// <summary>A portrait phone.</summary>
    public static class Screen
    {
        /// <summary>
        /// Always 1080 by 1920, unlike Unity, which reports the device's screen.
        /// </summary>
        public static int width { get { return 1080; } }

        public static int height { get { return 1920; } }

        /// <summary>
        /// Only stored here, where Unity passes it to the device to keep the screen awake.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>Orthographic, 150 pixels a unit around its transform's position.</summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public Color backgroundColor = Color.black;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Player.Scene().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        /// <summary>
        /// Ignores the camera's orthographicSize and rotation and the given z, using a fixed 150
        /// pixels a unit and z of 0, where Unity uses them.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) / 150f, p.y + (position.y - Screen.height / 2f) / 150f, 0);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>An instance of that type named path when a file of that name (less its extension) ships
        /// under Resources next to the program; else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            if (!loaded.TryGetValue(key, out Object asset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
                bool ships = Directory.Exists(dir) && Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories)
                    .Any(f => Path.ChangeExtension(Path.GetRelativePath(dir, f), null).Replace('\\', '/') == path);
                if (ships)
                {
                    // Makes a blank instance named after the path instead of loading the asset's
                    // data as Unity does; a path that does not ship is cached as null.
                    asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                    asset.name = path;
                }
                loaded[key] = asset;
            }
            return asset;
        }

        /// <summary>Every object of that type, prefabs and inactive ones too, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Object.Collect(type, true);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Log("[Error] " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header is ignored here; Unity shows it in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    /// <summary>AddComponent adds these first when missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;

        public RequireComponent(params Type[] types)
        {
            this.types = types;
        }
    }
}
