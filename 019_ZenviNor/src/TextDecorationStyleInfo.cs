/// <summary>
/// Describes the text decoration style value: a non-constant property whose keyword comes from a
/// resource string and whose default is Solid. A static registry, filled once in the type
/// initializer, maps five resource-string names to the Solid, Double, Dotted, Dashed and Wavy
/// primitives. GetLookupTable hands that same shared registry to every instance.
/// </summary>
internal sealed class TextDecorationStyleInfo : NamedValueReader2
{
    private static Registry2<CodedValue> lookup;

    static TextDecorationStyleInfo()
    {
        // The registry is built once per type, and every instance reads this one object, so any
        // change to it is seen by all of them.
        TextDecorationStyleInfo.lookup = new Registry2<CodedValue>();
        TextDecorationStyleInfo.lookup.Register(ResourceStrings2.GetString(-923434615), StyleCatalog.Primitives2.Solid);
        TextDecorationStyleInfo.lookup.Register(ResourceStrings2.GetString(-923357536), StyleCatalog.Primitives2.Double);
        TextDecorationStyleInfo.lookup.Register(ResourceStrings2.GetString(-923524212), StyleCatalog.Primitives2.Dotted);
        TextDecorationStyleInfo.lookup.Register(ResourceStrings2.GetString(-923524167), StyleCatalog.Primitives2.Dashed);
        TextDecorationStyleInfo.lookup.Register(ResourceStrings2.GetString(-923519544), StyleCatalog.Primitives2.Wavy);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511213);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.TextDecorationStyle;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Solid;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return TextDecorationStyleInfo.lookup;
    }
}
