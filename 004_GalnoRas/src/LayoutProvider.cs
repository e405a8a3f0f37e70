/// <summary>
/// Provides the layout result of a bound source.
/// </summary>
internal sealed class LayoutProvider : IPageSource
{
    /// <summary>
    /// Assigned by Load. GetPage reads it without a null check, so Load must be called first.
    /// </summary>
    private SourceBinding source;

    public void Load(EntropySource value)
    {
        // Throws InvalidCastException if the value is not a SourceBinding.
        source = (SourceBinding)value;
    }

    public LayoutResult GetPage()
    {
        NodeBuilder builder = NodeBuilder.Instance;
        ItemSource itemSource = source.GetSource();
        BigNumber node = builder.BuildNode(itemSource, source.Random());
        // The resolved value is derived from the built node, so the two calls must keep this
        // order.
        BigNumber resolved = builder.ResolveNode(itemSource, node);
        return new LayoutResult(new OwnerBoundKey(resolved, itemSource), new KeyedEquatable(node, itemSource));
    }
}
