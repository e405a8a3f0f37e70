/// <summary>
/// Represents the outline style property
/// </summary>
internal sealed class ExportFormatProvider : PropertyBase
{
    /// <summary>
    /// The supported values
    /// </summary>
    private static NamedDictionary<ValueCodeBase> SupportedValues;

    /// <summary>
    /// Initializes static members of the <see cref="ExportFormatProvider"/> class.
    /// </summary>
    static ExportFormatProvider()
    {
        SupportedValues = new NamedDictionary<ValueCodeBase>();
        SupportedValues.Add(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
        SupportedValues.Add(StringTable.GetString(1522927486), CssValues.CssValueSet.Auto);
        SupportedValues.Add(StringTable.GetString(1522927587), CssValues.CssValueSet.Dotted);
        SupportedValues.Add(StringTable.GetString(1522927612), CssValues.CssValueSet.Dashed);
        SupportedValues.Add(StringTable.GetString(1522927511), CssValues.CssValueSet.Solid);
        SupportedValues.Add(StringTable.GetString(1522927574), CssValues.CssValueSet.Double);
        SupportedValues.Add(StringTable.GetString(1522927557), CssValues.CssValueSet.Groove);
        SupportedValues.Add(StringTable.GetString(1522927523), CssValues.CssValueSet.Ridge);
        SupportedValues.Add(StringTable.GetString(1522927560), CssValues.CssValueSet.Inset);
        SupportedValues.Add(StringTable.GetString(1522927548), CssValues.CssValueSet.Outset);
    }

    public ExportFormatProvider()
    {
    }

    /// <summary>
    /// Gets the name of the property
    /// </summary>
    public override string GetName()
    {
        return StringTable.GetString(1522936823);
    }

    /// <summary>
    /// Gets the style property
    /// </summary>
    public override CssProperty2 GetDefaultStyle()
    {
        return CssProperty2.OutlineStyle;
    }

    public override bool SupportsLayers()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.None;
    }

    public override NamedDictionary<ValueCodeBase> GetValues()
    {
        return ExportFormatProvider.SupportedValues;
    }
}
