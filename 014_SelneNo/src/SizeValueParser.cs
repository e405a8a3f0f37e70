/// <summary>
/// Resolves the size property. Each node in the chain through GetFirstChild is resolved by the base
/// ResolveToken against an eleven-entry keyword table, and each result is passed to ckhk on a
/// ValueList. Unlike BackgroundSizeParser, no keyword ends the walk early, so the result is always
/// a list.
/// </summary>
internal sealed class SizeValueParser : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    /// <summary>
    /// Runs once, before the type is first used, and the table is shared by all instances.
    /// </summary>
    static SizeValueParser()
    {
        SizeValueParser.entries = new NamedDictionary<ValueCodeBase>();

        SizeValueParser.entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
        SizeValueParser.entries.Set(StringTable.GetString(1522939374), CssValues.CssValueSet.aulj);
        SizeValueParser.entries.Set(StringTable.GetString(1522939358), CssValues.CssValueSet.aulk);
        SizeValueParser.entries.Set(StringTable.GetString(1522938940), CssValues.CssValueSet.aull);
        SizeValueParser.entries.Set(StringTable.GetString(1522938926), CssValues.CssValueSet.aulm);
        SizeValueParser.entries.Set(StringTable.GetString(1522938904), CssValues.CssValueSet.auln);
        SizeValueParser.entries.Set(StringTable.GetString(1522938919), CssValues.CssValueSet.aulo);
        SizeValueParser.entries.Set(StringTable.GetString(1522938897), CssValues.CssValueSet.aulp);
        SizeValueParser.entries.Set(StringTable.GetString(1522938966), CssValues.CssValueSet.aulq);
        SizeValueParser.entries.Set(StringTable.GetString(1522938949), CssValues.CssValueSet.aulr);
        SizeValueParser.entries.Set(StringTable.GetString(1522938953), CssValues.CssValueSet.auls);
    }
    public SizeValueParser()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Name() => StringTable.GetString(1522936477);
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Category() => CssProperty2.Size;
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsTerminal() => true;
    /// <summary>
    /// The default is a one-item list holding auad, the value the table's first entry maps to.
    /// </summary>
    public override ValueCodeBase DefaultValue() => new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.auad });
    public override NamedDictionary<ValueCodeBase> GetEntries() => SizeValueParser.entries;
    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
    {
        var list = new ValueList();
        // A null start node yields an empty list, not the default.
        for (; node != null; node = node.GetFirstChild())
        {
            list.ckhk(base.ResolveToken(node, resolver));
        }
        return list;
    }
}
