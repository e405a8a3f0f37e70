/// <summary>
/// Describes the border-image-source style property. Its lookup table has one keyword entry, and
/// that entry maps to the same primitive that CreateDefault returns. IsConstant reports false.
/// </summary>
internal sealed class BorderImageSourceDescriptor : GradientParser
{
    private static Registry2<CodedValue> lookupTable;
    
    static BorderImageSourceDescriptor()
    {
        lookupTable = new Registry2<CodedValue>();
        // The table's only entry pairs a keyword with the primitive that CreateDefault also
        // returns. Looking up that keyword therefore yields the default value.
        lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512578);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BorderImageSource;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjst;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
