/*
 * Converts the five SpeakAs values to and from keyword strings held in the string table. ToString
 * and TryParse read the same five entries, so each value round-trips.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class SpeakAsConverter : EnumConverterBase<SpeakAs>
{
    public SpeakAsConverter()
    {
    }

    /// <summary>
    /// Any value outside the five throws ArgumentException instead of returning a fallback string.
    /// </summary>
    public override string ToString(SpeakAs value)
    {
        switch (value)
        {
            case SpeakAs.Normal:
                return StringTable.GetString(1522927038);
            case SpeakAs.SpellOut:
                return StringTable.GetString(1522939595);
            case SpeakAs.Digits:
                return StringTable.GetString(1522939579);
            case SpeakAs.LiteralPunctuation:
                return StringTable.GetString(1522939566);
            case SpeakAs.NoPunctuation:
                return StringTable.GetString(1522939520);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Lowercases the text with the current culture and compares it exactly with each entry. Null
    /// text fails at ToLower with NullReferenceException. No path returns false: unmatched text
    /// throws ArgumentException, so callers must catch that exception rather than test the result.
    /// </summary>
    public override bool TryParse(string text, out SpeakAs result)
    {
        string value = text.ToLower();
        if (value == StringTable.GetString(1522927038))
        {
            result = SpeakAs.Normal;
            return true;
        }

        if (value == StringTable.GetString(1522939595))
        {
            result = SpeakAs.SpellOut;
            return true;
        }

        if (value == StringTable.GetString(1522939579))
        {
            result = SpeakAs.Digits;
            return true;
        }

        if (value == StringTable.GetString(1522939566))
        {
            result = SpeakAs.LiteralPunctuation;
            return true;
        }

        if (value == StringTable.GetString(1522939520))
        {
            result = SpeakAs.NoPunctuation;
            return true;
        }

        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
