/*
 * Converts the three float keywords, Left, None and Right, between the enum and their strings.
 * Both directions use the same string-table entries, so a written value parses back to itself.
 */
using System;

internal sealed class FloatTypeConverter : EnumConverterBase<Aspose.Css.Model.Type.FloatType> {
    public FloatTypeConverter() {
    }
    public override string ToString(Aspose.Css.Model.Type.FloatType value) {
        switch (value) {
            case Aspose.Css.Model.Type.FloatType.Left:
                return StringTable.GetString(1522928303);
            case Aspose.Css.Model.Type.FloatType.None:
                return StringTable.GetString(1522926715);
            case Aspose.Css.Model.Type.FloatType.Right:
                return StringTable.GetString(1522928272);
            default:
                // Any other enum value, such as a cast number outside the three members, has no
                // string and throws.
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }
    public override bool TryParse(string text, out Aspose.Css.Model.Type.FloatType result) {
        // The input is lowercased first, so matching ignores letter case; a null text throws here
        // before any comparison.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522928303)) {
            result = Aspose.Css.Model.Type.FloatType.Left;
            return true;
        }
        if (lowered == StringTable.GetString(1522926715)) {
            result = Aspose.Css.Model.Type.FloatType.None;
            return true;
        }
        if (lowered == StringTable.GetString(1522928272)) {
            result = Aspose.Css.Model.Type.FloatType.Right;
            return true;
        }
        // Unknown text throws instead of returning false, so callers never see a false result.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
