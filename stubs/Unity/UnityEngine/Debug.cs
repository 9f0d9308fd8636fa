// Stand-in for Unity's Debug: writes a short line to stderr and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    /// <summary>
    /// Only Log, LogError and LogException exist; Unity's Debug also has LogWarning, LogAssertion
    /// and context overloads.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Emit(Str(message), "", LogType.Log);
        public static void LogError(object message) => Emit(Str(message), "", LogType.Error);
        public static void LogException(Exception exception)
        {
            if (exception == null) return;
            Emit(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static string Str(object message) => message == null ? "Null" : message.ToString();

        static void Emit(string condition, string stackTrace, LogType type)
        {
            var at = stackTrace.Split('\n')[0].Trim();
            Console.Error.WriteLine(type == LogType.Log ? condition : "[" + type + "] " + condition + (at.Length > 0 ? " (" + at + ")" : ""));
            Application.Raise(condition, stackTrace, type);
        }
    }
}
