/// <summary>
/// Defines a preset that reports volume as its unit, offers six registered named values with bvki
/// as the default, and checks parsed values against a 0 to 100 range. The static constructor fills
/// one shared registry before any instance is used, and GetKnownTypes hands out that same registry.
/// ValidateValue lets the base class parse first, then range-checks only results that are UnitValue
/// or LengthValue and passes every other result through.
/// </summary>
internal sealed class ChannelPresets : TypeNameReader {
    private static Registry<ValueBase> knownTypes;

    static ChannelPresets() {
        knownTypes = new Registry<ValueBase>();
        knownTypes.ceqf(StringDecoder.DecodeString(312701356), ValueCatalog.StandardProperties.bvpv);
        knownTypes.ceqf(StringDecoder.DecodeString(312701345), ValueCatalog.StandardProperties.bvlp);
        knownTypes.ceqf(StringDecoder.DecodeString(312701362), ValueCatalog.StandardProperties.bvlq);
        knownTypes.ceqf(StringDecoder.DecodeString(312694573), ValueCatalog.StandardProperties.bvki);
        knownTypes.ceqf(StringDecoder.DecodeString(312701257), ValueCatalog.StandardProperties.bvlr);
        knownTypes.ceqf(StringDecoder.DecodeString(312701276), ValueCatalog.StandardProperties.bvls);
    }

    public override string GetPresetName() {
        return StringDecoder.DecodeString(312703294);
    }

    public override CssProperty GetUnit() {
        return CssProperty.Volume;
    }

    public override bool SupportsVolume() {
        return true;
    }

    public override ValueBase GetDefaultValue() {
        return ValueCatalog.StandardProperties.bvki;
    }

    public override Registry<ValueBase> GetKnownTypes() {
        return knownTypes;
    }

    public override ValueBase ValidateValue(IDocumentContainer pattern, ParseContext value, string errorMessage, ItemTable context,
        ValueBase fallbackValue, int aiControlId) {
        ValueBase result = base.ValidateValue(pattern, value, errorMessage, context, fallbackValue, aiControlId);
        UnsupportedDataReader numeric = null;
        if (result is UnitValue)
            numeric = result as UnitValue;
        if (result is LengthValue)
            numeric = (result as LengthValue);
        if (numeric != null) {
            float num = numeric.GetFloatValue(1);
            // Both bounds are inclusive, so 0 and 100 pass, while 100.5 or -1 is replaced by the
            // default bvki instead of raising an error.
            if (num < 0f || num > 100f) {
                return ValueCatalog.StandardProperties.bvki;
            }
        }

        return result;
    }
}
