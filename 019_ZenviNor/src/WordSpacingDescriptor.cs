/// <summary>
/// Describes the word-spacing property as constant, with Normal as default and a lookup table
/// holding only the keyword normal, built once in the static constructor. CreateExpression takes
/// the value parsed by the base class and throws the exception FromIdentifier builds from its name
/// when its code is 1 and its secondary code is 2. Any other value is returned unchanged.
/// </summary>
internal sealed class WordSpacingDescriptor : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static WordSpacingDescriptor()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Add("normal", StyleCatalog.Primitives2.Normal);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() => "word-spacing";

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() => CssProperty.WordSpacing;

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() => true;

    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.Normal;

    public override Registry2<CodedValue> CreateLookup() => lookup;

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        CodedValue value = base.CreateExpression(accessor, resolver);
        if (value.GetCode() == 1 && ((KeyedPropertyBase)(object)value).GetCode2() == 2)
        {
            throw FromIdentifier(value.BuildName());
        }
        return value;
    }
}
