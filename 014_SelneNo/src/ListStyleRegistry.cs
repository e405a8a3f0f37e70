/// <summary>
/// Describes the list-style-type property: a fixed name, a default value and one dictionary mapping
/// style names to CSS values.
/// </summary>
internal sealed class ListStyleRegistry : PropertyBase
{
    /// <summary>
    /// Shared by all instances and filled once in the static constructor, so GetStyleMap hands
    /// every caller the same dictionary.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> styleMap;

    static ListStyleRegistry()
    {
        styleMap = new NamedDictionary<ValueCodeBase>();
        // This first entry's value is also what GetDefaultStyle returns.
        styleMap.Set(StringTable.GetString(1522940146), CssValues.CssValueSet.ListStyleValue1);
        styleMap.Set(StringTable.GetString(1522940135), CssValues.CssValueSet.ListStyleValue2);
        styleMap.Set(StringTable.GetString(1522940138), CssValues.CssValueSet.ListStyleValue3);
        styleMap.Set(StringTable.GetString(1522940121), CssValues.CssValueSet.ListStyleValue4);
        styleMap.Set(StringTable.GetString(1522940111), CssValues.CssValueSet.ListStyleValue5);
        styleMap.Set(StringTable.GetString(1522940064), CssValues.CssValueSet.ListStyleValue6);
        styleMap.Set(StringTable.GetString(1522940050), CssValues.CssValueSet.ListStyleValue7);
        styleMap.Set(StringTable.GetString(1522940044), CssValues.CssValueSet.ListStyleValue8);
        styleMap.Set(StringTable.GetString(1522940798), CssValues.CssValueSet.ListStyleValue9);
        styleMap.Set(StringTable.GetString(1522940776), CssValues.CssValueSet.ListStyleValue10);
        styleMap.Set(StringTable.GetString(1522940762), CssValues.CssValueSet.ListStyleValue11);
        styleMap.Set(StringTable.GetString(1522940747), CssValues.CssValueSet.ListStyleValue12);
        styleMap.Set(StringTable.GetString(1522940728), CssValues.CssValueSet.ListStyleValue13);
        styleMap.Set(StringTable.GetString(1522940714), CssValues.CssValueSet.ListStyleValue14);
        // The last name maps to CssValueSet.SharedValue instead of a list-style value.
        styleMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.SharedValue);
    }

    public ListStyleRegistry()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetStyleName()
    {
        return StringTable.GetString(1522936033);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetListStyleKind()
    {
        // Identifies this property as CssProperty2.ListStyleType, with no dependence on instance
        // state.
        return CssProperty2.ListStyleType;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled()
    {
        // Returns true for every instance, with no condition.
        return true;
    }

    public override ValueCodeBase GetDefaultStyle()
    {
        return CssValues.CssValueSet.ListStyleValue1;
    }

    public override NamedDictionary<ValueCodeBase> GetStyleMap()
    {
        return styleMap;
    }
}
