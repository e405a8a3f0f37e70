/// <summary>
/// Describes the background-image style property. It reports a keyword read from the resource
/// string table and the BackgroundImage property type, and it marks the value as not constant. Its
/// default is StyleCatalog.Primitives2.None. A static registry maps one resource keyword to that
/// same None value and serves as its lookup table.
/// </summary>
internal sealed class BackgroundImageDescriptor : GradientParser
{
    private static Registry2<CodedValue> lookup;

    static BackgroundImageDescriptor()
    {
        lookup = new Registry2<CodedValue>();
        // The registry is filled once in the static constructor, so every instance returns the
        // same shared table from GetLookupTable.
        lookup.Register(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514855);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BackgroundImage;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.None;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookup;
    }
}
