/// <summary>
/// Property whose allowed values map three string-table names to Normal, Preserve and Collapse. The
/// values are built once in the static constructor and shared by all instances. The default value
/// is Normal, the property reports TextSpaceCollapse handling, and it is always collapsible.
/// </summary>
internal sealed class XmlWhiteSpaceProperty : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> values;

    static XmlWhiteSpaceProperty()
    {
        values = new NamedDictionary<ValueCodeBase>();
        values.Set(StringTable.GetString(1522927411), CssValues.CssValueSet.Normal);
        values.Set(StringTable.GetString(1522938455), CssValues.CssValueSet.Preserve);
        values.Set(StringTable.GetString(1522938436), CssValues.CssValueSet.Collapse);
    }

    public XmlWhiteSpaceProperty()
    {
    }

    public override string GetKeyword()
    {
        return StringTable.GetString(1522945106);
    }

    public override CssProperty2 GetWhiteSpaceHandling()
    {
        return CssProperty2.TextSpaceCollapse;
    }

    public override bool GetIsCollapsible()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Normal;
    }

    public override NamedDictionary<ValueCodeBase> GetValues()
    {
        return values;
    }
}
