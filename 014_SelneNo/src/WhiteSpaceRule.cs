/// <summary>
/// Describes the white-space property: it is inherited, defaults to Normal, and maps five table
/// keyword strings to Normal, Pre, Nowrap, PreWrap and PreLine in a static map built once. Resolve
/// takes the base resolution and swaps in Normal only when the result is the shared Initial object,
/// compared by reference. Any other value passes through, including a distinct object equal to
/// Initial.
/// </summary>
internal sealed class WhiteSpaceRule : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> styleMap;

    static WhiteSpaceRule()
    {
        styleMap = new NamedDictionary<ValueCodeBase>();
        styleMap.Add(StringTable.GetString(1522927038), CssValues.CssValueSet.Normal);
        styleMap.Add(StringTable.GetString(1522937278), CssValues.CssValueSet.Pre);
        styleMap.Add(StringTable.GetString(1522941309), CssValues.CssValueSet.Nowrap);
        styleMap.Add(StringTable.GetString(1522937248), CssValues.CssValueSet.PreWrap);
        styleMap.Add(StringTable.GetString(1522937233), CssValues.CssValueSet.PreLine);
    }

    public override string GetName()
    {
        return StringTable.GetString(1522934876);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.WhiteSpace;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Normal;
    }

    public override NamedDictionary<ValueCodeBase> GetStyleMap()
    {
        return styleMap;
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
    {
        ValueCodeBase value = base.Resolve(node, resolver);
        if (object.ReferenceEquals(value, CssValues.CssValueSet.Initial))
        {
            return GetDefaultValue();
        }

        return value;
    }
}
