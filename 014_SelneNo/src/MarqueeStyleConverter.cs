/*
 * Converts MarqueeStyle values to and from three StringTable entries, using the same entries in
 * both directions.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class MarqueeStyleConverter : EnumConverterBase<MarqueeStyle>
{
    public MarqueeStyleConverter()
    {
    }

    public override string ToString(MarqueeStyle value)
    {
        switch (value)
        {
            case MarqueeStyle.Scroll:
                return StringTable.GetString(1522926635);
            case MarqueeStyle.Slide:
                return StringTable.GetString(1522940571);
            case MarqueeStyle.Alternate:
                return StringTable.GetString(1522926995);
            default:
                // Any value other than the three handled members throws ArgumentException.
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out MarqueeStyle value)
    {
        // Matching ignores case. Null text throws from ToLowerInvariant.
        string lowered = text.ToLowerInvariant();
        if (lowered == StringTable.GetString(1522926635))
        {
            value = MarqueeStyle.Scroll;
            return true;
        }

        if (lowered == StringTable.GetString(1522940571))
        {
            value = MarqueeStyle.Slide;
            return true;
        }

        if (lowered == StringTable.GetString(1522926995))
        {
            value = MarqueeStyle.Alternate;
            return true;
        }

        // No match throws rather than returning false, so this method either returns true or
        // throws.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
