/// <summary>
/// Base visitor whose GroupNode Visit does nothing until a subclass overrides it.
/// </summary>
internal class VisitorBase
{
    internal virtual void Visit(GroupNode document)
    {
    }
}
