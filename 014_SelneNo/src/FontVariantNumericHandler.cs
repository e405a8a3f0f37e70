/*
 * Describes one CSS property through its name, its identifier, a fixed table of accepted keywords
 * and its default value. The table is shared by all instances and filled once by the static
 * constructor.
 */
#pragma warning disable CS1591

internal sealed class FontVariantNumericHandler : PropertyBase
{
    /// <summary>
    /// Maps each keyword name to its value code; ValueMap hands out this same shared instance.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;

    static FontVariantNumericHandler()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        // The value registered first is also the one DefaultValue returns.
        valueMap.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        valueMap.Set(StringTable.GetString(1522941524), CssValues.CssValueSet.auij);
        valueMap.Set(StringTable.GetString(1522941510), CssValues.CssValueSet.auik);
        valueMap.Set(StringTable.GetString(1522941490), CssValues.CssValueSet.auil);
        valueMap.Set(StringTable.GetString(1522941482), CssValues.CssValueSet.auim);
        valueMap.Set(StringTable.GetString(1522941447), CssValues.CssValueSet.auin);
        valueMap.Set(StringTable.GetString(1522941694), CssValues.CssValueSet.auio);
        valueMap.Set(StringTable.GetString(1522941654), CssValues.CssValueSet.auip);
        valueMap.Set(StringTable.GetString(1522941636), CssValues.CssValueSet.auiq);
    }

    public FontVariantNumericHandler()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string PropertyName()
    {
        return StringTable.GetString(1522946112);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 PropertyId()
    {
        return CssProperty2.FontVariantNumeric;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsShorthand()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auaf;
    }

    public override NamedDictionary<ValueCodeBase> ValueMap()
    {
        return valueMap;
    }
}
