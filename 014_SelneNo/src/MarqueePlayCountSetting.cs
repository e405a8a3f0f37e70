/// <summary>
/// Number of times a marquee cycle occurs before the marquee sequence stops.
/// </summary>
internal sealed class MarqueePlayCountSetting : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static MarqueePlayCountSetting()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522935575), CssValues.CssValueSet.Infinite);
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    public override string Label
    {
        get { return StringTable.GetString(1522946854); }
    }

    /// <summary>
    /// Gets the property.
    /// </summary>
    public override CssProperty2 Mode
    {
        get { return CssProperty2.MarqueePlayCount; }
    }

    /// <summary>
    /// Gets a value indicating whether the value may repeat.
    /// </summary>
    public override bool SupportsRepeat
    {
        get { return false; }
    }

    /// <summary>
    /// Creates the default value.
    /// </summary>
    /// <returns>Returns the default value.</returns>
    public override ValueCodeBase CreateDefaultValue()
    {
        return CssValues.CssValueSet.One;
    }

    /// <summary>
    /// Gets the keyword entries.
    /// </summary>
    /// <returns>Returns the entries.</returns>
    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
}
