/// <summary>
/// Reads the CSS white-space property. A static registry is built once and maps five keyword
/// strings to Normal, Pre, NoWrap, PreWrap and PreLine. The base reader reaches that registry
/// through GetLookupTable. The property reports itself as constant and defaults to Normal.
/// CreateExpression compares the base result by reference with the Initial instance and replaces
/// that exact instance with the default, so this reader never returns that Initial object.
/// </summary>
internal sealed class ModeResolver : NamedValueReader2
{
    private static Registry2<CodedValue> lookup;

    static ModeResolver()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Normal);
        lookup.Add(ResourceStrings2.GetString(-923514678), StyleCatalog.Primitives2.Pre);
        lookup.Add(ResourceStrings2.GetString(-923518825), StyleCatalog.Primitives2.NoWrap);
        lookup.Add(ResourceStrings2.GetString(-923514672), StyleCatalog.Primitives2.PreWrap);
        lookup.Add(ResourceStrings2.GetString(-923514719), StyleCatalog.Primitives2.PreLine);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923516745);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.WhiteSpace;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Normal;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookup;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        CodedValue result = base.CreateExpression(accessor, resolver);
        if (ReferenceEquals(result, StyleCatalog.Primitives2.Initial))
        {
            return CreateDefault();
        }

        return result;
    }
}
