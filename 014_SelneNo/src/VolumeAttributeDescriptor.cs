/// <summary>
/// Describes the volume CSS property. A static table maps six string-table names to the value-set
/// entries Silent through XLoud, and the default is Medium. ValidateResult takes the base class's
/// result and replaces a numeric or indexed value outside 0 to 100 with Medium.
/// </summary>
internal sealed class VolumeAttributeDescriptor : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;

    static VolumeAttributeDescriptor()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522937339), CssValues.CssValueSet.Silent);
        entries.Set(StringTable.GetString(1522937326), CssValues.CssValueSet.XSoft);
        entries.Set(StringTable.GetString(1522937309), CssValues.CssValueSet.Soft);
        entries.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.Medium);
        entries.Set(StringTable.GetString(1522937286), CssValues.CssValueSet.Loud);
        entries.Set(StringTable.GetString(1522937291), CssValues.CssValueSet.XLoud);
    }

    public override string Title
    {
        get { return StringTable.GetString(1522934889); }
    }

    public override CssProperty2 Category
    {
        get { return CssProperty2.Volume; }
    }

    public override bool IsEnabled
    {
        get { return true; }
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.Medium;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    public override ValueCodeBase ValidateResult(StyleNode node, StyleResolver resolver, string value, StyleScope scope, ValueCodeBase inherited, int index)
    {
        ValueCodeBase result = base.ValidateResult(node, resolver, value, scope, inherited, index);
        ColorData number = null;
        // Both value types are held in the same variable, so they share the range test below.
        if (result is IndexedValue2)
        {
            number = result as IndexedValue2;
        }

        if (result is NumericValue)
        {
            number = result as NumericValue;
        }

        if (number != null)
        {
            // The value is read through GetValue(1): 40 is kept, while -5 or 150 falls back to
            // Medium.
            float volume = number.GetValue(1);
            if (volume < 0f || volume > 100f)
            {
                return CssValues.CssValueSet.Medium;
            }
        }

        // Results of any other type, including null, are returned unchanged.
        return result;
    }
}
