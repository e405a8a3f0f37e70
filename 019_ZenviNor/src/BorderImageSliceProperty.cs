/// <summary>
/// Defines one CSS property: a keyword, a value type, a constant flag, a default holding a single
/// OneHundredPercent entry, and a keyword lookup that maps one resource string to Fill. Parsing
/// walks a linked chain of accessors and returns the parsed items together as one list.
/// </summary>
internal sealed class BorderImageSliceProperty : SymbolReferenceReader
{
    private static Registry2<CodedValue> defaultCssKeywords;

    static BorderImageSliceProperty()
    {
        // Built once in the static constructor, so every call to CreateLookup returns this same
        // registry instance.
        defaultCssKeywords = new Registry2<CodedValue>();
        defaultCssKeywords.Register(ResourceStrings2.GetString(-923435927), StyleCatalog.Primitives2.Fill);
    }

    public override string Keyword() => ResourceStrings2.GetString(-923512620);

    public override CssProperty GetValueType() => CssProperty.BorderImageSlice;

    public override bool IsConstant() => true;

    public override CodedValue CreateDefault()
    {
        return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.OneHundredPercent });
    }

    public override Registry2<CodedValue> CreateLookup() => defaultCssKeywords;

    /// <summary>
    /// A null accessor gives an empty NodeList. Each link is parsed by the base reader, in chain
    /// order.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        NodeList values = new NodeList();
        for (; accessor != null; accessor = accessor.GetNext())
        {
            values.Add(base.CreateExpression(accessor, resolver));
        }
        return values;
    }
}
