/// <summary>
/// Reads the TextDecoration value as a list. CreateExpression walks the accessor chain and adds one
/// item per accessor, each parsed by the base reader against the shared lookup table. The default
/// is a one-item list holding None.
/// </summary>
internal sealed class TextDecorationProperty : NamedValueReader2
{
    /// <summary>
    /// Filled once in the static constructor and shared by every instance. It maps keywords,
    /// including the property name itself, to catalog values.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;
    static TextDecorationProperty()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Register("TextDecoration", StyleCatalog.Primitives2.None);
        lookupTable.Register("U", StyleCatalog.Primitives2.U);
        lookupTable.Register("Underline", StyleCatalog.Primitives2.Underline);
        lookupTable.Register("line-through", StyleCatalog.Primitives2.LineThrough);
        lookupTable.Register("overline", StyleCatalog.Primitives2.Overline);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return "TextDecoration";
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.TextDecorationLine;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }
    public override CodedValue CreateDefault()
    {
        return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.None });
    }
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        NodeList list = new NodeList();
        // In this do-while the first accessor is parsed before any null check, and the loop ends
        // when GetNext returns null.
        do
        {
            list.Add(base.CreateExpression(accessor, resolver));
            accessor = accessor.GetNext();
        }
        while (accessor != null);
        return list;
    }
}
