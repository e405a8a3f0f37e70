/// <summary>
/// Resolves the column-rule-width CSS property. Three keyword names map to the Thin, Medium and
/// Thick values, and Medium is the default. The width becomes Zero when the node's
/// column-rule-style computes to None or Hidden.
/// </summary>
internal sealed class ColumnRuleStyleDefinition : TokenResolver
{
    /// <summary>
    /// Built once in the static constructor and shared by every instance; GetEntries returns this
    /// same dictionary.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> entries;

    static ColumnRuleStyleDefinition()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Add(StringTable.GetString(1522927503), CssValues.CssValueSet.Thin);
        entries.Add(StringTable.GetString(1522928250), CssValues.CssValueSet.Medium);
        entries.Add(StringTable.GetString(1522927515), CssValues.CssValueSet.Thick);
    }

    public ColumnRuleStyleDefinition()
    {
    }

    public override string GetLabel()
    {
        return StringTable.GetString(1522947652);
    }

    public override CssProperty2 GetValueType()
    {
        return CssProperty2.ColumnRuleWidth;
    }

    public override bool IsOptional()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Medium;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Checks the rule style first. When there is no visible rule, the width is Zero whatever value
    /// was given; otherwise the base resolution applies.
    /// </summary>
    public override ValueCodeBase ResolveStyle(StyleNode node, StyleResolver resolver, string value, StyleScope scope, ValueCodeBase parentValue, int index)
    {
        ValueCodeBase ruleStyle = resolver.ComputeValue(node, value, resolver.GetIndexByKey(CssProperty2.ColumnRuleStyle));
        if (ReferenceEquals(CssValues.CssValueSet.None, ruleStyle) || ReferenceEquals(CssValues.CssValueSet.Hidden, ruleStyle))
        {
            return CssValues.CssValueSet.Zero;
        }

        return base.ResolveStyle(node, resolver, value, scope, parentValue, index);
    }
}
