// Stand-in for the Unity engine (UnityEngine.UI): nothing of it is called; this only lets `using UnityEngine.UI;` compile.
namespace UnityEngine.UI
{
    internal static class Placeholder { }
}
