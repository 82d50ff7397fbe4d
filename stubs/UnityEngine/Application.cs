// Stand-in for Unity's Application, Time, Input, Screen and Debug on the stand-in device, an Android phone.
// Time comes from the Player's game clock (no wall clock); Input from the Player's typed commands.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        IPhonePlayer,
        Android,
    }

    public enum SystemLanguage
    {
        English,
        Japanese,
    }

    public enum KeyCode
    {
        H,
        I,
    }

    public static class Application
    {
        private static string persistentPath;

        public static int targetFrameRate = -1;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            // Always Japanese here, where Unity reports the device's language.
            get { return SystemLanguage.Japanese; }
        }

        public static string dataPath
        {
            get { return System.AppContext.BaseDirectory.TrimEnd('/'); }
        }

        /// Settable; by default a Save folder beside the program.
        public static string persistentDataPath
        {
            get
            {
                // Unity's path is read-only, but here a set path replaces the Save folder beside
                // the program, and the folder is created on each read.
                string path = persistentPath ?? Path.Combine(dataPath, "Save");
                Directory.CreateDirectory(path);
                return path;
            }
            set { persistentPath = value; }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(persistentDataPath, "Cache"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// No Unity Pro licence here.
        public static bool HasProLicense()
        {
            return false;
        }

        public static void OpenURL(string url)
        {
            System.Console.WriteLine("OpenURL " + url);
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // This is a fixed step from the target rate, unlike Unity's measured frame time.
            get { return 1f / Player.FrameRate; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Player.clock; }
        }
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static tk2dButton pressed;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public static class Screen
    {
        public static int height
        {
            get { return 1280; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
