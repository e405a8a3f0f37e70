/// <summary>
/// Describes the inherited WordSpacing property, with a single keyword mapped to auaf, which is
/// also the default. Token resolution adds one check on top of the base resolver.
/// </summary>
internal sealed class WordSpacingDescriptor : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static WordSpacingDescriptor()
    {
        WordSpacingDescriptor.entries = new NamedDictionary<ValueCodeBase>();
        WordSpacingDescriptor.entries.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
    }

    public WordSpacingDescriptor()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string DisplayName()
    {
        return StringTable.GetString(1522934817);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Id()
    {
        return CssProperty2.WordSpacing;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auaf;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return WordSpacingDescriptor.entries;
    }

    public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
    {
        ValueCodeBase value = base.ResolveToken(node, resolver);
        // A result whose GetCode is 1 and whose GetCode2 is 2 is rejected with the dihg error,
        // which carries its serialized text. Everything else from the base resolver is returned
        // unchanged.
        if (value.GetCode() == 1 && ((TypedRecord) value).GetCode2() == 2)
            throw this.dihg(value.Serialize());
        return value;
    }
}
