// Stand-in for the Unity engine's runtime services: time, application, log, saved preferences,
// input set by the host, a pointer-only physics raycast, cameras, resources and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 30f;
    }


    public static class Application
    {
        /// <summary>
        /// The engine's default is -1, the platform's own rate; this stub starts at 30.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;
        public static string version { get; set; } = "1.0";

        /// <summary>From the environment variable PERSISTENT_DATA_PATH, else a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-persistent-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static event Action<string> urlOpened;
        /// <summary>
        /// Opens nothing: the address is only printed and passed to urlOpened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); urlOpened?.Invoke(url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class QualitySettings { public static int vSyncCount { get; set; } }


    public static class Debug
    {
        public static bool quiet;
        static void Write(string prefix, object message) { if (!quiet) Console.Error.WriteLine(prefix + message); }
        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogException(Exception exception) { Write("exception: ", exception); }
    }

    /// <summary>Kept in a file under persistentDataPath, so the values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        internal static void Reload() { values = null; }
        /// <summary>
        /// Each Set writes the whole file at once; the engine keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values)); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Set by the host's commands for the frame they act in.</summary>
    public static class Input
    {
        static readonly bool[] down = new bool[3], up = new bool[3], held = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        /// <summary>The world object under the host's pointer, which Physics.Raycast hits.</summary>
        public static GameObject pointerObject { get; set; }

        public static void PressMouse(int button) { down[button] = true; held[button] = true; }
        public static void ReleaseMouse(int button) { up[button] = true; held[button] = false; }
        public static void SetTouches(params Touch[] touches) { touchList = touches; }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
            touchList = new Touch[0];
            axes.Clear();
        }
        internal static void Clear() { EndFrame(); Array.Clear(held, 0, 3); pointerObject = null; mousePosition = Vector3.zero; }
    }


    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return transform != null ? transform.gameObject : null; } }
    }

    /// <summary>The only physics there is: a ray hits the object under the host's pointer, if its
    /// layer is in the mask; the hit point is the screen position laid on the ground plane.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const float PixelsPerUnit = 100f;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Raycast(ray, out _, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            GameObject target = Input.pointerObject;
            // maxDistance and the ray's direction are not used, and hitInfo.distance stays 0.
            if (target == null || !target.activeInHierarchy || (layerMask & (1 << target.layer)) == 0) return false;
            hitInfo.transform = target.transform;
            hitInfo.point = new Vector3(ray.origin.x / PixelsPerUnit, 0f, ray.origin.y / PixelsPerUnit);
            return true;
        }
    }


    public class Camera : Behaviour
    {
        public bool orthographic;

        /// <summary>
        /// Unlike the engine, which skips disabled cameras, this takes the first active object
        /// tagged MainCamera, even if its Camera is disabled or missing.
        /// </summary>
        public static Camera main { get { var go = GameObject.FindGameObjectWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
        /// <summary>The ray starts at the screen position itself; Physics lays it on the ground plane.</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x * Physics.PixelsPerUnit, position.y * Physics.PixelsPerUnit, position.z); }
    }

    public static class Resources
    {
        /// <summary>Loads a sprite, texture or text from the Resources folder beside the program.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
            tex.LoadImage(System.IO.File.ReadAllBytes(file));
            // Any file matching the name is read as an image, and data that is neither PNG nor
            // JPEG leaves a 2 by 2 texture. Any requested type other than a texture gets a Sprite,
            // where the engine returns null for an asset of the wrong type.
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture)) return tex;
            var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            sprite.name = tex.name;
            return sprite;
        }
    }


    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// The engine also has a constructor taking three types; nothing here ever sets m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
