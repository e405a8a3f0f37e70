/// <summary>
/// Each Visit overload skips a null argument and passes any other to the matching protected
/// VisitNode, which does nothing here, so a derived visitor overrides only the node kinds it
/// handles.
/// </summary>
internal class Visitor2
{
    internal void Visit(NamedBinding binding)
    {
        if (binding != null)
        {
            VisitNode(binding);
        }
    }

    protected virtual void VisitNode(NamedBinding binding)
    {
    }

    internal void Visit(ElementContent content)
    {
        if (content != null)
        {
            VisitNode(content);
        }
    }

    protected virtual void VisitNode(ElementContent content)
    {
    }

    internal void Visit(WrapperKey key)
    {
        if (key != null)
        {
            VisitNode(key);
        }
    }

    protected virtual void VisitNode(WrapperKey key)
    {
    }
}
