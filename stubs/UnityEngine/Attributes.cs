// Stand-in for Unity's script attributes: markers only.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : System.Attribute
    {
        /// <summary>
        /// The type is ignored here, while Unity adds the required component as well.
        /// </summary>
        public RequireComponent(System.Type requiredComponent)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class ContextMenu : System.Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
