// Stand-in for the Unity engine (UnityEngine): Debug (to standard output and Engine.Logs / Engine.Errors).
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString(), false); }
        public static void LogError(object message) { Engine.Log(message == null ? "Null" : message.ToString(), true); }
    }
}
