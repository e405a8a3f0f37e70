/// <summary>
/// Builds a counter-reset value from a chain of value tokens linked by GetNext. A token of type 12
/// returns Inherit, an identifier found in the one-entry keyword lookup returns None, and both
/// discard anything gathered so far. Other identifiers and integer tokens accumulate into a
/// NodeList, and any other type code throws. The default value is a list holding only None, and
/// IsConstant reports false.
/// </summary>
internal sealed class CounterResetRule : SymbolReferenceReader
{
    private static Registry2<CodedValue> keywords;

    static CounterResetRule()
    {
        // The lookup is built once for the type, and every instance gets it through CreateLookup.
        keywords = new Registry2<CodedValue>();
        keywords.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513932);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.CounterReset;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.None });
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return keywords;
    }

    public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
    {
        var list = new NodeList();
        for (; value != null; value = value.GetNext())
        {
            short type = value.GetShortValue();
            switch (type)
            {
                case 12:
                    return StyleCatalog.Primitives2.Inherit;
                case 35:
                    if (CreateLookup().Find(value.GetDescription()) != null)
                    {
                        return StyleCatalog.Primitives2.None;
                    }
                    // Identifiers that are not the keyword are added in token order.
                    list.Add(TextIdentifier.FromTextWithCode(value.GetDescription()));
                    break;
                case 13:
                    list.Add(new UnitDimension(value.GetIntValue(), 1));
                    break;
                default:
                    throw CharTables.CreateShortError(value.GetShortValue());
            }
        }
        return list;
    }
}
