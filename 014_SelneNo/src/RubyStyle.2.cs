/// <summary>
/// Ruby align property.
/// </summary>
internal sealed class RubyStyle : PropertyBase
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor with the keys "0" to "6".
    /// </summary>
    private static NamedDictionary<ValueCodeBase> _display;
    static RubyStyle()
    {
        _display = new NamedDictionary<ValueCodeBase>();
        _display.Set("0", CssValues.CssValueSet.Auto);
        _display.Set("1", CssValues.CssValueSet.Left);
        _display.Set("2", CssValues.CssValueSet.Center);
        _display.Set("3", CssValues.CssValueSet.Right);
        _display.Set("4", CssValues.CssValueSet.DistributeLetter);
        _display.Set("5", CssValues.CssValueSet.DistributeSpace);
        _display.Set("6", CssValues.CssValueSet.LineEdge);
    }

    public override string GetLabel() { return StringTable.GetString(1522946616); }

    public override CssProperty2 GetAlignment() { return CssProperty2.RubyAlign; }

    /// <summary>
    /// Always reports enabled.
    /// </summary>
    public override bool IsEnabled() { return true; }

    /// <summary>
    /// Auto is both the default and the value stored under key "0".
    /// </summary>
    public override ValueCodeBase GetDefaultValue() { return CssValues.CssValueSet.Auto; }
    /// <summary>
    /// Returns the shared map itself, not a copy.
    /// </summary>
    public override NamedDictionary<ValueCodeBase> GetValueMap() { return _display; }
}
