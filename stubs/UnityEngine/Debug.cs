// Stands in for the Unity engine's Debug: log lines printed to standard output with their level.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Prints each log call to the console with a level tag and ignores context, which Unity uses
    /// to link the entry to an object.
    /// </summary>
    public static class Debug
    {
        static void Write(string level, object message) { Console.WriteLine("[" + level + "] " + (message ?? "Null")); }

        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", exception); }
    }
}
