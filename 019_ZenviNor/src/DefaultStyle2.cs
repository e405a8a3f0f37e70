/// <summary>
/// Describes a HATCH style entry. Its value type is CssProperty.Bottom and it is not constant. Its
/// default and its single lookup entry, STYLEFLAG, are both StyleCatalog.Primitives2.VerticalText.
/// The lookup is built once and shared by all instances.
/// </summary>
internal sealed class DefaultStyle2 : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static DefaultStyle2()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Add("STYLEFLAG", StyleCatalog.Primitives2.VerticalText);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return "HATCH";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Bottom;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.VerticalText;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }
}
