/// <summary>
/// Resolves a CSS token by the node's depth. Depth 12 returns a fixed value. Depth 35 looks up the
/// lowercased label in GetEntries, returns a second fixed value for one string-table label, and
/// otherwise throws the exception built by dihe. Any other depth goes to the base resolver.
/// </summary>
internal abstract class TokenResolver : CssProperty
{
    // Methods
    public abstract NamedDictionary<ValueCodeBase> GetEntries();

    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
    {
        short depth = node.GetDepth();
        switch (depth)
        {
            case 12: return CssValues.CssValueSet.atzb;
            case 35:
            {
                string label = node.GetLabel().ToLowerInvariant();
                ValueCodeBase value = GetEntries().Get(label);
                if (value != null) return value;
                if (StringTable.GetString(1522935026) == label) return CssValues.CssValueSet.aubt;
                throw dihe(node.GetLabel());
            }

            default: return base.ResolveToken(node, resolver);
        }
    }
}
