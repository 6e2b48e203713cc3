// Stand-in for Unity's runtime services the scripts call: Time, Application, Debug, Cursor, Input
// and Camera. Members marked stand-in only are how the host feeds the pointer.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum LogType { Error = 0, Log = 3 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }

        internal static void Log(object message, LogType type)
        {
            logMessageReceived?.Invoke(message == null ? "Null" : message.ToString(), string.Empty, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message, LogType.Log); }
        public static void LogError(object message) { Application.Log(message, LogType.Error); }
    }

    public enum CursorMode { Auto = 0 }

    public static class Cursor
    {
        /// <summary>Stand-in only: the cursor texture in use, null for the system cursor.</summary>
        public static Texture2D current { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { current = texture; }
    }

    public static class Input
    {
        static bool held, wasHeld;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

        /// <summary>Stand-in only: moves the pointer to a screen position.</summary>
        public static void MovePointer(Vector3 screenPosition) { mousePosition = screenPosition; }

        /// <summary>Stand-in only: holds or lets go of the left button from the next frame on.</summary>
        public static void SetButton(bool down) { held = down; }

        internal static void EndFrame() { wasHeld = held; }

        internal static void Release() { held = wasHeld = false; }
    }

    /// <summary>An orthographic camera over a 1600x900 screen that follows the camera's position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        const float Width = 1600f, Height = 900f;

        public static Camera main
        {
            get
            {
                var cams = FindObjectsOfType<Camera>();
                return Array.Find(cams, c => c.tag == "MainCamera") ?? (cams.Length > 0 ? cams[0] : null);
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / Height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Width / 2) * UnitsPerPixel, c.y + (p.y - Height / 2) * UnitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Width / 2, (p.y - c.y) / UnitsPerPixel + Height / 2, p.z);
        }
    }
}
