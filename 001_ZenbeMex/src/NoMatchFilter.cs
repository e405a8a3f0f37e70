/// <summary>
/// A filter that never matches.
/// </summary>
internal sealed class NoMatchFilter : FilterBase
{
    /// <summary>
    /// Initializes a new instance of the filter.
    /// </summary>
    public NoMatchFilter() : base()
    {
    }

    /// <summary>
    /// Determines whether the node matches this filter.
    /// </summary>
    /// <param name="node">The node to check.</param>
    /// <param name="context">The match context.</param>
    /// <returns>Always false.</returns>
    internal override bool Matches(INode2 node, MatchContext context)
    {
        // Every node is rejected whatever the context, so a search using this filter finds
        // nothing.
        return false;
    }

    /// <summary>
    /// Gets the type name of the filter.
    /// </summary>
    internal override string GetTypeName()
    {
        return StringTable2.Lookup(-2076429832);
    }

    /// <summary>
    /// Gets the description of the filter.
    /// </summary>
    protected override string GetDescription()
    {
        return StringTable2.Lookup(-2076429845);
    }
}
