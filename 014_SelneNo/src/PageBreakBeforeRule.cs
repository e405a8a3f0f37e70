/// <summary>
/// Describes the page-break-before property: it isn't inherited, defaults to Auto, and maps five
/// table keyword strings to Auto, Always, Avoid, Left and Right. The map is static, built once in
/// the static constructor and shared by every instance. GetName also comes from the string table,
/// and GetBreakKind reports PageBreakBefore.
/// </summary>
internal sealed class PageBreakBeforeRule : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> styleMap;

    static PageBreakBeforeRule()
    {
        styleMap = new NamedDictionary<ValueCodeBase>();
        styleMap.Add(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        styleMap.Add(StringTable.GetString(1522927183), CssValues.CssValueSet.Always);
        styleMap.Add(StringTable.GetString(1522927154), CssValues.CssValueSet.Avoid);
        styleMap.Add(StringTable.GetString(1522928303), CssValues.CssValueSet.Left);
        styleMap.Add(StringTable.GetString(1522928272), CssValues.CssValueSet.Right);
    }

    public override string GetName()
    {
        return StringTable.GetString(1522936409);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.PageBreakBefore;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Auto;
    }

    public override NamedDictionary<ValueCodeBase> GetStyleMap()
    {
        return styleMap;
    }
}
