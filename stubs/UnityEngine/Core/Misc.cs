// Stand-in for UnityEngine's Time, Random, Debug, Application, Screen, SystemInfo, Input/KeyCode, TextAsset and attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.s_dTime;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => Engine.s_iFrame;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with Engine.SEED rather than, as in Unity, with a seed chosen when the player
        /// starts.
        /// </summary>
        internal static System.Random s_rRandom = new System.Random(Engine.SEED);
        public static float value => (float)s_rRandom.NextDouble();
        public static int Range(int iMin, int iMax) => iMax <= iMin ? iMin : s_rRandom.Next(iMin, iMax);
        public static float Range(float fMin, float fMax) => fMin + (fMax - fMin) * value;
    }

    public static class Debug
    {
        public static void Log(object rMessage) => Console.WriteLine(rMessage);
        public static void LogWarning(object rMessage) => Console.Error.WriteLine("Warning: " + rMessage);
        public static void LogError(object rMessage) => Console.Error.WriteLine("Error: " + rMessage);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }


    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // The folder comes from GAME_DATA_PATH or a Data folder beside the program and is
                // created on every read, where Unity uses a per-platform user folder.
                string s = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(s)) s = Path.Combine(AppContext.BaseDirectory, "Data");
                Directory.CreateDirectory(s);
                return s;
            }
        }
        public static string bundleIdentifier => "com.example.game";
        // Unity quits at the end of the frame: OnApplicationQuit then, and no Update after it.
        public static void Quit() { Engine.s_bQuitting = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes that ignore any window, where Unity reports the current screen or window
        /// size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The same fixed string on every machine, where Unity gives a value per device.
        /// </summary>
        public static string deviceUniqueIdentifier => "0f1e2d3c4b5a69788796a5b4c3d2e1f0";
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        internal static readonly System.Collections.Generic.HashSet<KeyCode> s_rHeld = new();
        public static bool GetKey(KeyCode k) => s_rHeld.Contains(k);
        // For the Player: press (true) or release (false) a key.
        public static void SetKey(KeyCode k, bool bDown) { if (bDown) s_rHeld.Add(k); else s_rHeld.Remove(k); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string strText) { text = strText; }
        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t0, Type t1 = null, Type t2 = null) { m_Type0 = t0; m_Type1 = t1; m_Type2 = t2; }
    }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string strMenu) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
