/// <summary>
/// Describes a style property tied to CssProperty.ColumnCount that is not constant. Its default
/// value and the one keyword entry in its lookup registry are both
/// StyleCatalog.Primitives2.DefaultValue.
/// </summary>
internal sealed class ColumnTypeDescriptor : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    /// <summary>
    /// Builds the registry once per process, so every instance shares the same single-entry table.
    /// </summary>
    static ColumnTypeDescriptor()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Register(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.DefaultValue);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512364);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.ColumnCount;
    }

    [System.Runtime.CompilerServices.SpecialName]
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
        // Returns the shared static registry rather than a copy, so anything registered through it
        // is seen by every caller.
        return lookup;
    }
}
