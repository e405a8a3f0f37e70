/// <summary>
/// Describes the constant-valued TextJustify property. A static registry, filled once in the static
/// constructor and shared by every instance, maps four ResourceStrings2 strings to the auto, none,
/// inter-word and inter-character coded values, and GetLookupTable returns it. The property keyword
/// also comes from ResourceStrings2, and the default is TextJustifyAuto.
/// </summary>
internal sealed class TextJustifyDescriptor
    : NamedValueReader2
{
    private static Registry2<CodedValue> map;

    static TextJustifyDescriptor()
    {
        map = new Registry2<CodedValue>();

        // Text Justification
        map.Add(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.TextJustifyAuto);
        map.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.TextJustifyNone);
        map.Add(ResourceStrings2.GetString(-923519712), StyleCatalog.Primitives2.TextJustifyInterWord);
        map.Add(ResourceStrings2.GetString(-923519259), StyleCatalog.Primitives2.TextJustifyInterCharacter);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923510907);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.TextJustify;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.TextJustifyAuto;

    public override Registry2<CodedValue> GetLookupTable()
    {
        return map;
    }
}
