// Stand-in for Unity's Debug (prints to the console) and Gizmos (draws nothing).
// Not Unity's code: written from how the game's scripts use it.
using System;

namespace UnityEngine
{
    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        // The host may set unityLogger.logEnabled = false to keep the game's logs quiet.
        public static Logger unityLogger { get; } = new Logger();

        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (unityLogger.logEnabled) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { if (unityLogger.logEnabled) Console.Error.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
