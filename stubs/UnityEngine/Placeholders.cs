// Stand-ins for namespaces and types that the scripts only name in a using directive
// (UnityEngine.UIElements, Unity.VisualScripting, using static UnityEngine.GraphicsBuffer): one empty
// type each, so the directives compile; nothing in them is used.
namespace UnityEngine
{
    public sealed class GraphicsBuffer
    {
    }
}

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
    }
}

namespace Unity.VisualScripting
{
    public sealed class ScriptMachine
    {
    }
}
