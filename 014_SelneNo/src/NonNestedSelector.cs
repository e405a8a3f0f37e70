internal sealed class NonNestedSelector : NamedDicomElementBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NonNestedSelector"/> class.
    /// </summary>
    public NonNestedSelector() : base(StringTable.GetString(1522944370)) { }

    #region Overrides of NamedDicomElementBase

    /// <summary>
    /// Indicates whether <paramref name="scope"/> has an element owner and no preceding element with the same name.
    /// </summary>
    /// <param name="scope">The scope under test.</param>
    /// <param name="name">The name.</param>
    /// <returns>True, if no preceding element carries the same name.</returns>
    public override bool Matches(IScopedConfig scope, string name)
    {
        // A scope whose owner is missing or is not an element never matches.
        if (scope.GetOwner() == null || scope.GetOwner().GetParent() != NodeKind2.Element)
        {
            return false;
        }

        // This walks back through GetLast links, and any element among them with the same GetName6
        // fails the match.
        for (var node = scope.GetLast(); node != null; node = node.GetLast())
        {
            if (node.GetParent() == NodeKind2.Element && ((IScopedConfig)node).GetName6() == scope.GetName6())
            {
                return false;
            }
        }

        return true;
    }

    #endregion
}
