// Stand-in for the Unity engine (UnityEngine): inspector attributes (no effect without the editor).
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspector : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class RangeAttribute : System.Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class AddComponentMenu : System.Attribute
    {
        /// <summary>
        /// The menu name is dropped in this stub, while Unity's AddComponentMenu keeps it as
        /// componentMenu.
        /// </summary>
        public AddComponentMenu(string menuName)
        {
        }
    }
}
