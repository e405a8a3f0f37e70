/// <summary>
/// Play-count property whose default is DefaultValue; the one shared keyword lookup maps to the
/// infinite value.
/// </summary>
internal sealed class MarqueeEffect : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static MarqueeEffect()
    {
        // The lookup is built once per type and the same instance is returned to every caller.
        lookup = new Registry2<CodedValue>();
        lookup.Add(ResourceStrings2.GetString(-923516536), StyleCatalog.Primitives2.Infinite);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511771);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.MarqueePlayCount;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.DefaultValue;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }
}
