// Stand-in for the Unity engine (UnityEngine): Resources (registered objects, else text files as TextAsset), TextAsset.
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            if (Engine.resources.TryGetValue(path, out Object obj)) return obj;
            string file = Path.Combine(Engine.ResourcesFolder, path);
            string dir = Path.GetDirectoryName(file);
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
                    return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(file) };
            return null;
        }

        /// <summary>
        /// Frees nothing, unlike Unity, which unloads unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }
}
