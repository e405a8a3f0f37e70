/// <summary>
/// Writer for visitable nodes
/// </summary>
internal sealed class ItemSerializer6 : TiffTagWriter2
{
    protected override string Command => ResourceStrings2.GetString(-923307312);

    /// <summary>
    /// Accepts any node whose runtime type is VisitableNode3 or derives from it.
    /// </summary>
    public override bool CanHandle(NodeBase5 node)
    {
        return node is VisitableNode3;
    }

    protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
    {
    }

    /// <summary>
    /// Builds a new VisitableNode3 without reading anything from the reader.
    /// </summary>
    protected override NodeBase5 CreateEntry(ScopedValueReader reader)
    {
        return new VisitableNode3();
    }
}
