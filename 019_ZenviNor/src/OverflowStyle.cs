/// <summary>
/// Maps the overflow keywords "hidden", "visible", "clip" and "scroll" to coded values for the
/// OverflowY style property. The table is built once in the static constructor and shared by all
/// instances through GetLookupTable. CreateDefault returns the same coded value that is registered
/// for "hidden". IsConstant reports false.
/// </summary>
internal sealed class OverflowStyle : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static OverflowStyle()
    {
        // The static constructor runs before the type is first used, so the table is filled before
        // any instance can hand it out.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj("hidden", StyleCatalog.Primitives2.fjyh);
        lookupTable.droj("visible", StyleCatalog.Primitives2.fjwn);
        lookupTable.droj("clip", StyleCatalog.Primitives2.fjsq);
        lookupTable.droj("scroll", StyleCatalog.Primitives2.fjss);
    }

    /// <inheritdoc />
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return "OverflowY";
    }

    /// <inheritdoc />
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.OverflowY;
    }

    /// <inheritdoc />
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    /// <inheritdoc />
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjyh;
    }

    /// <inheritdoc />
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
