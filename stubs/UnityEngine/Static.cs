// Stand-in for the Unity engine (not the engine): time, input, logging, prefs, physics queries,
// random numbers, coroutine yields and the attributes, all fed by EngineHost.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        internal static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 by 720 here; Unity reports the real window or screen size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum KeyCode { Space = 32, M = 109, T = 116, U = 117, Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttonsDown = new HashSet<int>();
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only held keys count here; Unity's anyKey is also true while a mouse button is held.
        /// </summary>
        public static bool anyKey => held.Count > 0;
        public static int touchCount => touchList.Length;
        public static Touch[] touches => touchList.ToArray();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => EngineHost.Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => EngineHost.Write("Error: " + message);
        /// <summary>
        /// Draws nothing here; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Kept in one file, PlayerPrefs.json, in Application.dataPath; read on first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.dataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string>();

        internal static void Forget() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key) => int.TryParse(GetString(key), out int v) ? v : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0;
        public static void SetFloat(string key, float value) => SetString(key, value.ToString("R", CultureInfo.InvariantCulture));

        public static void Save()
        {
            Directory.CreateDirectory(Application.dataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        }
    }

    public static class Application
    {
        public static string dataPath { get; internal set; }
        /// <summary>The stand-in has one data folder, so this is dataPath too.</summary>
        public static string persistentDataPath => dataPath;
        internal static bool quitRequested;
        /// <summary>Records the request and writes PlayerPrefs, as Unity does when it quits.</summary>
        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
        }
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer: a blank texture of the screen's size.</summary>
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, ~(1 << 2));

        /// <summary>Hits the collider holding the origin: nearest the camera first, then the newest.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Direction and distance are ignored here: only circle colliders that contain the
            // origin count, and the hit point is the origin. Unity casts along the direction for
            // the given distance and reports the first collider crossed.
            CircleCollider2D hit = EngineHost.Colliders2D()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Vector2.Distance(c.transform.position, origin) <= c.radius)
                .Select((c, i) => (c, i)).OrderBy(p => p.c.transform.position.z).ThenByDescending(p => p.i)
                .Select(p => p.c).FirstOrDefault();
            return new RaycastHit2D { collider = hit, point = hit == null ? new Vector2() : origin };
        }
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal object waitingFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        internal int sceneIndex;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
}
