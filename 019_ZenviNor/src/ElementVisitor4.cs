using ZenviNor.FileFormats.Dgn.DgnElements;

/// <summary>
/// Every overload does nothing, so subclasses override only the element kinds they need.
/// </summary>
internal class ElementVisitor4
{
    internal virtual void Visit(DgnElementBase element)
    {
    }

    internal virtual void Visit(DgnTextElement element)
    {
    }

    internal virtual void Visit(DgnMultiTextElement element)
    {
    }

    internal virtual void Visit(DgnCellHeaderElement element)
    {
    }
}
