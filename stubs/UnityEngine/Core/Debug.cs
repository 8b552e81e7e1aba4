// Stand-in for the Unity engine: Debug, printing its messages through the host. Not the engine.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Host.Print(message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Host.Print(message?.ToString() ?? "Null");
        public static void LogError(object message, Object context) => LogError(message);
    }
}
