/*
 * Converts TextFormat2 values to and from four keyword strings. Encode throws ArgumentException
 * for any other value, and TryParse throws the same way instead of returning false when no keyword
 * matches.
 */
using System;

internal sealed class TextFormatConverter : EnumConverterBase<TextFormat2>
{
    public override string Encode(TextFormat2 value)
    {
        switch (value)
        {
            case TextFormat2.Normal:
                return ResourceStrings2.GetString(-923435927);
            case TextFormat2.Capitalize:
                return ResourceStrings2.GetString(-923305368);
            case TextFormat2.Uppercase:
                return ResourceStrings2.GetString(-923518769);
            case TextFormat2.Lowercase:
                return ResourceStrings2.GetString(-923518764);
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out TextFormat2 result)
    {
        // ToLower uses the current culture, unlike the invariant lowering in the shadow converter.
        // The match can therefore depend on locale, as with the Turkish dotted I. A null text
        // throws here.
        string key = text.ToLower();
        if (key == ResourceStrings2.GetString(-923435927))
        {
            result = TextFormat2.Normal;
            return true;
        }
        if (key == ResourceStrings2.GetString(-923305368))
        {
            result = TextFormat2.Capitalize;
            return true;
        }
        if (key == ResourceStrings2.GetString(-923518769))
        {
            result = TextFormat2.Uppercase;
            return true;
        }
        if (key == ResourceStrings2.GetString(-923518764))
        {
            result = TextFormat2.Lowercase;
            return true;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
