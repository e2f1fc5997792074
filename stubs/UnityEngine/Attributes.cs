// Stand-in for the Unity engine: the inspector and component attributes the scripts carry.
namespace UnityEngine
{
    public class SerializeField : System.Attribute
    {
    }

    public class HideInInspector : System.Attribute
    {
    }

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

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute
    {
        public System.Type m_Type0;

        /// <summary>
        /// Takes only one type here, while Unity's RequireComponent also has constructors for two
        /// and three types.
        /// </summary>
        public RequireComponent(System.Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
