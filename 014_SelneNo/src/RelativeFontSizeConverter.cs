/*
 * Converts between RelativeFontSize and its keyword text, using the same two table strings in both
 * directions, so a round trip returns the original value.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class RelativeFontSizeConverter : EnumConverterBase<RelativeFontSize>
{
    public override string ToString(RelativeFontSize value)
    {
        if (value == RelativeFontSize.Larger)
        {
            return StringTable.GetString(1522939823);
        }

        if (value == RelativeFontSize.Smaller)
        {
            return StringTable.GetString(1522939833);
        }

        // Only Larger and Smaller have keywords; any other value throws ArgumentException.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }

    public override bool TryParse(string text, out RelativeFontSize value)
    {
        // Input is lowercased with the current culture before comparing; null text throws here.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522939833))
        {
            value = RelativeFontSize.Smaller;
            return true;
        }

        if (lowered == StringTable.GetString(1522939823))
        {
            value = RelativeFontSize.Larger;
            return true;
        }

        // Unmatched text throws ArgumentException instead of returning false.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
