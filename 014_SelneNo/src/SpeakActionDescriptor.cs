/// <summary>
/// CSS property descriptor in the Speak category. A static constructor fills one shared map with
/// three keyword names from StringTable, and GetKindMap returns that same instance to every caller.
/// GetDefaultKind returns the value stored under the first name, and IsEnabled is always true.
/// </summary>
internal sealed class SpeakActionDescriptor : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> kindMap;
    static SpeakActionDescriptor()
    {
        kindMap = new NamedDictionary<ValueCodeBase>();
        kindMap.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        kindMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        kindMap.Set(StringTable.GetString(1522939595), CssValues.CssValueSet.aujl);
    }

    public override string Name
    {
        get { return StringTable.GetString(1522936454); }
    }

    public override CssProperty2 Category
    {
        get { return CssProperty2.Speak; }
    }

    public override bool IsEnabled
    {
        get { return true; }
    }

    public override ValueCodeBase GetDefaultKind()
    {
        return CssValues.CssValueSet.auaf;
    }

    public override NamedDictionary<ValueCodeBase> GetKindMap()
    {
        return kindMap;
    }
}
