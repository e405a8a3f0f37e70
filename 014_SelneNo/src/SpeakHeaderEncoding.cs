/// <summary>
/// Describes the speak-header keyword set. A static dictionary shared by all instances maps two
/// keyword strings to Once and Always, and Once is the default. Alignment returns SpeakHeader and
/// AllowsSpacing returns true.
/// </summary>
internal sealed class SpeakHeaderEncoding : PropertyBase {
    private static NamedDictionary<ValueCodeBase> mappings;

    static SpeakHeaderEncoding() {
        // Filled once by the static constructor; GetMappings hands out this same instance to every
        // caller.
        mappings = new NamedDictionary<ValueCodeBase>();
        mappings.Set(StringTable.GetString(1522938239), CssValues.CssValueSet.Once);
        mappings.Set(StringTable.GetString(1522927183), CssValues.CssValueSet.Always);
    }

    public SpeakHeaderEncoding() {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Name() {
        return StringTable.GetString(1522936458);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Alignment() {
        return CssProperty2.SpeakHeader;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool AllowsSpacing() {
        return true;
    }

    public override ValueCodeBase DefaultEncoding() {
        return CssValues.CssValueSet.Once;
    }

    public override NamedDictionary<ValueCodeBase> GetMappings() {
        return mappings;
    }
}
