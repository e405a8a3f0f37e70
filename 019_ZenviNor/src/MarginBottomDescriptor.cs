/// <summary>
/// Describes the bottom-margin style property, a non-constant value whose default is
/// StyleCatalog.Primitives2.fjrr. Keyword supplies its name, and CreateLookup returns one lookup
/// shared by all instances. The static constructor fills that lookup once, mapping a single keyword
/// to fjss.
/// </summary>
internal sealed class MarginBottomDescriptor : SymbolReferenceReader
{
    #region constants

    private static Registry2<CodedValue> _Lookup;

    #endregion

    #region constructors

    static MarginBottomDescriptor()
    {
        _Lookup = new Registry2<CodedValue>();
        _Lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
    }

    #endregion

    #region API

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513366);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.MarginBottom;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjrr;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return _Lookup;
    }

    #endregion
}
