/// <summary>
/// Represents the bottom border style property.
/// </summary>
internal sealed class BorderBottomStyleProperty : PropertyBase
{
    /// <summary>
    /// Maps keyword text to style values. The static constructor fills it once and GetKeywords
    /// hands out this same shared instance; all ten keys come from the string table.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> keywords;

    static BorderBottomStyleProperty()
    {
        keywords = new NamedDictionary<ValueCodeBase>();
        keywords.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
        keywords.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.Hidden);
        keywords.Set(StringTable.GetString(1522927587), CssValues.CssValueSet.Dotted);
        keywords.Set(StringTable.GetString(1522927612), CssValues.CssValueSet.Dashed);
        keywords.Set(StringTable.GetString(1522927511), CssValues.CssValueSet.Solid);
        keywords.Set(StringTable.GetString(1522927574), CssValues.CssValueSet.Double);
        keywords.Set(StringTable.GetString(1522927557), CssValues.CssValueSet.Groove);
        keywords.Set(StringTable.GetString(1522927523), CssValues.CssValueSet.Ridge);
        keywords.Set(StringTable.GetString(1522927560), CssValues.CssValueSet.Inset);
        keywords.Set(StringTable.GetString(1522927548), CssValues.CssValueSet.Outset);
    }

    public BorderBottomStyleProperty()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522937450);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.BorderBottomStyle;
    }

    public override bool IsInherited()
    {
        return false;
    }

    /// <summary>
    /// Without a value the property resolves to None, which is also what ResolveValue returns for
    /// Initial.
    /// </summary>
    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.None;
    }

    public override NamedDictionary<ValueCodeBase> GetKeywords()
    {
        return keywords;
    }

    public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase value, int index)
    {
        // Initial is matched by reference and mapped straight to None; every other value goes
        // through the base resolution with the same arguments.
        if (ReferenceEquals(value, CssValues.CssValueSet.Initial))
        {
            return CssValues.CssValueSet.None;
        }

        return base.ResolveValue(node, resolver, name, scope, value, index);
    }
}
