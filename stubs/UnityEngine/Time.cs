// Stand-in for the Unity engine (UnityEngine): Time (advanced by Engine.Frame).
namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, timeSinceLevelLoad, timeScale = 1f, fixedDeltaTime = 0.02f;
        public static int frameCount;
    }
}
