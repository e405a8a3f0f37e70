/// <summary>
/// Describes a constant, size-typed style value identified by a resource keyword. A static
/// constructor fills one shared registry with eleven keyword-to-value pairs, and CreateLookup
/// returns that same registry to every caller. The default is a one-item list holding the value
/// that is also registered first. CreateExpression builds a list by walking a chain of accessors
/// and converting each one through the base reader.
/// </summary>
internal sealed class ShapeDescriptor2 : SymbolReferenceReader
{
    /// <summary>
    /// Created once per process in the static constructor and never replaced, so any change a
    /// caller makes to it affects all later lookups.
    /// </summary>
    private static Registry2<CodedValue> lookup;

    static ShapeDescriptor2()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
        lookup.droj(ResourceStrings2.GetString(-923520907), StyleCatalog.Primitives2.fkdy);
        lookup.droj(ResourceStrings2.GetString(-923520955), StyleCatalog.Primitives2.fkdz);
        lookup.droj(ResourceStrings2.GetString(-923444545), StyleCatalog.Primitives2.fkea);
        lookup.droj(ResourceStrings2.GetString(-923444568), StyleCatalog.Primitives2.fkeb);
        lookup.droj(ResourceStrings2.GetString(-923444575), StyleCatalog.Primitives2.fkec);
        lookup.droj(ResourceStrings2.GetString(-923520524), StyleCatalog.Primitives2.fked);
        lookup.droj(ResourceStrings2.GetString(-923520517), StyleCatalog.Primitives2.fkee);
        lookup.droj(ResourceStrings2.GetString(-923521014), StyleCatalog.Primitives2.fkef);
        lookup.droj(ResourceStrings2.GetString(-923520995), StyleCatalog.Primitives2.fkeg);
        lookup.droj(ResourceStrings2.GetString(-923520543), StyleCatalog.Primitives2.fkeh);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923391932);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        // Wraps the single value in a NodeList so the default has the same list shape that
        // CreateExpression produces.
        return new NodeList(new CodedValue[]
        {
            StyleCatalog.Primitives2.fjss,
        });
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        var list = new NodeList();
        // Each step advances through the accessor's next-link method until it returns null. A null
        // starting accessor yields an empty list, and three linked accessors yield three entries
        // in chain order.
        for (; accessor != null; accessor = accessor.__n645b89b8844a44c3ceaa77aa())
        {
            list.Add(base.CreateExpression(accessor, resolver));
        }
        return list;
    }
}
