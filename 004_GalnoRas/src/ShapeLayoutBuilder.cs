/// <summary>
/// Builds a layout page from the SourceBinding given to Load, which must run first. A node is built
/// from the item source and a random value, then resolved, and both nodes are returned with the
/// source.
/// </summary>
internal sealed class ShapeLayoutBuilder : IPageSource
{
    private SourceBinding _source;

    public void Load(EntropySource source)
    {
        _source = (SourceBinding)source;
    }

    public LayoutResult GetPage()
    {
        NodeBuilder builder = NodeBuilder.Instance;
        ItemSource itemSource = _source.GetSource();
        BigNumber baseNode = builder.BuildNode(itemSource, _source.Random());
        BigNumber resolvedNode = builder.ResolveNode(itemSource, baseNode);
        return new LayoutResult(new OwnerBoundKey(resolvedNode, itemSource), new KeyedEquatable(baseNode, itemSource));
    }
}
