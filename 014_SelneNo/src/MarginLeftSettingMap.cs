/// <summary>
/// Describes margin-left: auto is the only keyword, and the default is zero.
/// </summary>
internal sealed class MarginLeftSettingMap : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static MarginLeftSettingMap()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
    }

    public override string GetMarginLeftSettingName()
    {
        return StringTable.GetString(1522935962);
    }

    public override CssProperty2 GetCategory()
    {
        return CssProperty2.MarginLeft;
    }

    public override bool IsDefaultEnabled()
    {
        // The default is not enabled for this property.
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Zero;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
}
