/// <summary>
/// Describes one CSS property's keyword set. A static dictionary, filled once by the static
/// constructor before first use, maps thirteen keyword strings to CssValueSet values. Name gives
/// the property's string, Alignment returns DropInitialBeforeAlign, AllowsSpacing returns false,
/// and CapsHeight is the default.
/// </summary>
internal sealed class GlyphNameEncoding : PropertyBase {
    private static NamedDictionary<ValueCodeBase> mappings;

    static GlyphNameEncoding() {
        // GetMappings returns this one instance, so a change made through it is seen by every
        // GlyphNameEncoding.
        mappings = new NamedDictionary<ValueCodeBase>();
        mappings.Set(StringTable.GetString(1522928260), CssValues.CssValueSet.Baseline);
        mappings.Set(StringTable.GetString(1522927055), CssValues.CssValueSet.UseScript);
        mappings.Set(StringTable.GetString(1522926974), CssValues.CssValueSet.BeforeEdge);
        mappings.Set(StringTable.GetString(1522926952), CssValues.CssValueSet.TextBeforeEdge);
        mappings.Set(StringTable.GetString(1522926906), CssValues.CssValueSet.AfterEdge);
        mappings.Set(StringTable.GetString(1522926869), CssValues.CssValueSet.TextAfterEdge);
        mappings.Set(StringTable.GetString(1522926913), CssValues.CssValueSet.Central);
        mappings.Set(StringTable.GetString(1522926903), CssValues.CssValueSet.Middle);
        mappings.Set(StringTable.GetString(1522926851), CssValues.CssValueSet.Ideographic);
        mappings.Set(StringTable.GetString(1522927101), CssValues.CssValueSet.Alphabetic);
        mappings.Set(StringTable.GetString(1522927084), CssValues.CssValueSet.Hanging);
        mappings.Set(StringTable.GetString(1522927058), CssValues.CssValueSet.Mathematical);
        mappings.Set(StringTable.GetString(1522934784), CssValues.CssValueSet.CapsHeight);
    }

    public GlyphNameEncoding() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Name() {
        return StringTable.GetString(1522946395);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Alignment() {
        return CssProperty2.DropInitialBeforeAlign;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool AllowsSpacing() {
        return false;
    }

    public override ValueCodeBase DefaultEncoding() {
        // The same value the dictionary's last key maps to.
        return CssValues.CssValueSet.CapsHeight;
    }

    public override NamedDictionary<ValueCodeBase> GetMappings() {
        return mappings;
    }
}
