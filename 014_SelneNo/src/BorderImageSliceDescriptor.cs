/// <summary>
/// Describes an inherited CSS property that maps one keyword to aubd through a shared static table.
/// It resolves its value as a list built from the node and its first-child chain.
/// </summary>
internal sealed class BorderImageSliceDescriptor : TokenResolver {
    private static NamedDictionary<ValueCodeBase> entries;

    static BorderImageSliceDescriptor()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        // The table is built once in the static constructor, and GetEntries returns that same
        // instance to every caller.
        entries.Set(StringTable.GetString(1522926272), CssValues.CssValueSet.aubd);
    }

    public BorderImageSliceDescriptor()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringTable.GetString(1522947276);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Property()
    {
        return CssProperty2.BorderImageSlice;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInheritable()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.atzw });
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
    {
        ValueList values = new ValueList();
        // Adds one base ResolveToken result per node on the first-child chain; a null node gives
        // an empty list.
        for (; node != null; node = node.GetFirstChild())
        {
            values.ckhk(base.ResolveToken(node, resolver));
        }

        return values;
    }
}
