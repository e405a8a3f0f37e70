/// <summary>
/// Abstract base with no state or members of its own; the internal constructor means only types in
/// this assembly can derive from it.
/// </summary>
internal abstract class BaseNode
{
    internal BaseNode()
    {
    }
}
