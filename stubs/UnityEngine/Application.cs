// Stand-in for the Unity engine (UnityEngine): Application (scene loading through the registered builders).
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void LoadLevel(string name)
        {
            if (Engine.Known(name)) Engine.pendingScene = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            if (!Engine.Known(name)) return null;
            Engine.pendingOp = new AsyncOperation { scene = name };
            return Engine.pendingOp;
        }

        public static void Quit() { Engine.HasQuit = true; }
    }
}
