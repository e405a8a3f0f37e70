/*
 * Converts the six Volume members to and from table strings. ToString and TryParse use the same
 * six ids, and both throw ArgumentException for anything they cannot match.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class VolumeConverter : EnumConverterBase<Volume> {
    /// <summary>
    /// Any value outside the six members, such as a cast integer, throws.
    /// </summary>
    public override string ToString(Volume volume) {
        switch (volume) {
        case Volume.Silent:
            return StringTable.GetString(1522937339);
        case Volume.XSoft:
            return StringTable.GetString(1522937326);
        case Volume.Soft:
            return StringTable.GetString(1522937309);
        case Volume.Medium:
            return StringTable.GetString(1522928250);
        case Volume.Loud:
            return StringTable.GetString(1522937286);
        case Volume.XLoud:
            return StringTable.GetString(1522937291);
        default:
            throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out Volume volume) {
        // Input is lower-cased with the current culture before the comparisons, and a null text
        // throws NullReferenceException.
        string lower = text.ToLower();
        if (lower == StringTable.GetString(1522937339)) {
            volume = Volume.Silent;
        } else if (lower == StringTable.GetString(1522937326)) {
            volume = Volume.XSoft;
        } else if (lower == StringTable.GetString(1522937309)) {
            volume = Volume.Soft;
        } else if (lower == StringTable.GetString(1522928250)) {
            volume = Volume.Medium;
        } else if (lower == StringTable.GetString(1522937286)) {
            volume = Volume.Loud;
        } else if (lower == StringTable.GetString(1522937291)) {
            volume = Volume.XLoud;
        } else {
            throw new ArgumentException(StringTable.GetString(1522930929));
        }

        // This line is reached only after a match, so the method never returns false; unmatched
        // text throws instead.
        return true;
    }
}
