/// <summary>
/// Describes an inherited CSS property. Its keyword table is built once in the static constructor
/// and maps two names to the Collapse and Separate values. Every instance shares that table.
/// Separate is the default value.
/// </summary>
sealed class BorderCollapseProperty : PropertyBase
{
    static NamedDictionary<ValueCodeBase> valueMap;

    static BorderCollapseProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522927411), CssValues.CssValueSet.Collapse);
        valueMap.Set(StringTable.GetString(1522927392), CssValues.CssValueSet.Separate);
    }
    public BorderCollapseProperty()
    {
    }

    public override string GetName() => StringTable.GetString(1522936967);

    public override CssProperty2 GetInitialValue() => CssProperty2.BorderCollapse;

    public override bool IsInherited() => true;

    public override ValueCodeBase GetDefaultValue() => CssValues.CssValueSet.Separate;

    public override NamedDictionary<ValueCodeBase> GetValueMap() => valueMap;
}
