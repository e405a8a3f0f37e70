/// <summary>
/// Resolves a background-size value into a ValueList, using a three-entry keyword table built once
/// in the static constructor and the base ResolveToken for each node. The default is a one-item
/// list holding auad.
/// </summary>
internal sealed class BackgroundSizeParser : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;
    static BackgroundSizeParser()
    {
        BackgroundSizeParser.entries = new NamedDictionary<ValueCodeBase>();

        BackgroundSizeParser.entries.Set(StringTable.GetString(1522939147), CssValues.CssValueSet.auas);
        BackgroundSizeParser.entries.Set(StringTable.GetString(1522939141), CssValues.CssValueSet.auat);
        BackgroundSizeParser.entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
    }
    public BackgroundSizeParser()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Name() => StringTable.GetString(1522947187);
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Category() => CssProperty2.BackgroundSize;
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsTerminal() => true;
    public override ValueCodeBase DefaultValue() => new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.auad });
    public override NamedDictionary<ValueCodeBase> GetEntries() => BackgroundSizeParser.entries;
    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
    {
        var list = new ValueList();
        // Walks the chain through GetFirstChild, so a null start node yields an empty list.
        for (; node != null; node = node.GetFirstChild())
        {
            var resolved = base.ResolveToken(node, resolver);
            // If any node resolves to auas or auat, that single value is returned on its own
            // instead of the list, and any items already gathered are dropped.
            if (CssValues.CssValueSet.auas == resolved || CssValues.CssValueSet.auat == resolved)
            {
                return resolved;
            }
            list.ckhk(resolved);
        }
        return list;
    }
}
