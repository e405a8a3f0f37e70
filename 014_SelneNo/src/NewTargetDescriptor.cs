/// <summary>CSS target-new property.</summary>
internal sealed class NewTargetDescriptor : PropertyBase
{
    /// <summary>
    /// Keyword-to-value table, filled once by the static constructor and returned as the same
    /// instance by every GetValueMap call.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;

    static NewTargetDescriptor()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522938324), CssValues.CssValueSet.Window);
        valueMap.Set(StringTable.GetString(1522938331), CssValues.CssValueSet.Tab);
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
    }

    /// <summary>
    /// The property name comes from the shared string table by id.
    /// </summary>
    public override string Name
    {
        get { return StringTable.GetString(1522946741); }
    }

    public override CssProperty2 Kind
    {
        get { return CssProperty2.TargetNew; }
    }

    public override bool IsLegacy
    {
        get { return false; }
    }

    /// <summary>
    /// The default is the same Window value that one of the three map entries holds.
    /// </summary>
    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.Window;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return valueMap;
    }
}
