/// <summary>
/// Abstract base deriving from Node2 that adds nothing beyond a protected constructor.
/// </summary>
internal abstract class AttributedNodeBase : Node2
{
    protected AttributedNodeBase()
    {
    }
}
