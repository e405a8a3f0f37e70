/// <summary>
/// Describes the non-inherited property CssProperty2.BorderImageSource, whose initial value is
/// CssValueSet.None. The static constructor builds the value map once, and all instances share it.
/// The map holds a single keyword that maps to that same None value.
/// </summary>
internal sealed class BorderImageSourceDescriptor : LinearGradientParser
{
    private static NamedDictionary<ValueCodeBase> valueMap;

    static BorderImageSourceDescriptor()
    {
        BorderImageSourceDescriptor.valueMap = new NamedDictionary<ValueCodeBase>();
        BorderImageSourceDescriptor.valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
    }

    public BorderImageSourceDescriptor()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522947306);
    }

    public override CssProperty2 GetKeyword()
    {
        return CssProperty2.BorderImageSource;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetInitialValue()
    {
        return CssValues.CssValueSet.None;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        return BorderImageSourceDescriptor.valueMap;
    }
}
