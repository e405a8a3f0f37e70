/// <summary>
/// Describes one non-inherited style property whose default is Baseline. The static constructor
/// fills a shared name dictionary, once per process, with twelve keyword strings mapped to value
/// constants: Baseline, UseScript, the before and after edges, Central, Middle, Ideographic,
/// Alphabetic, Hanging and Mathematical. GetStyleMap returns that same instance to every caller, so
/// all callers share its entries. The property name comes from the string table, and GetBreakKind
/// reports DropInitialAfterAlign.
/// </summary>
internal sealed class StyleNameRegistry : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> styleMap;

    static StyleNameRegistry()
    {
        styleMap = new NamedDictionary<ValueCodeBase>();
        styleMap.Add(StringTable.GetString(1522928260), CssValues.CssValueSet.Baseline);
        styleMap.Add(StringTable.GetString(1522927055), CssValues.CssValueSet.UseScript);
        styleMap.Add(StringTable.GetString(1522926974), CssValues.CssValueSet.BeforeEdge);
        styleMap.Add(StringTable.GetString(1522926952), CssValues.CssValueSet.TextBeforeEdge);
        styleMap.Add(StringTable.GetString(1522926906), CssValues.CssValueSet.AfterEdge);
        styleMap.Add(StringTable.GetString(1522926869), CssValues.CssValueSet.TextAfterEdge);
        styleMap.Add(StringTable.GetString(1522926913), CssValues.CssValueSet.Central);
        styleMap.Add(StringTable.GetString(1522926903), CssValues.CssValueSet.Middle);
        styleMap.Add(StringTable.GetString(1522926851), CssValues.CssValueSet.Ideographic);
        styleMap.Add(StringTable.GetString(1522927101), CssValues.CssValueSet.Alphabetic);
        styleMap.Add(StringTable.GetString(1522927084), CssValues.CssValueSet.Hanging);
        styleMap.Add(StringTable.GetString(1522927058), CssValues.CssValueSet.Mathematical);
    }

    public override string GetName()
    {
        return StringTable.GetString(1522947739);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.DropInitialAfterAlign;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Baseline;
    }

    public override NamedDictionary<ValueCodeBase> GetStyleMap()
    {
        return styleMap;
    }
}
