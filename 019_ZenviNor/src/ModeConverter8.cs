/*
 * Converts ConversionMode3 values to and from text, mapping each of five members to one resource
 * string. TryParse compares the lowercased input against those same strings in the same order.
 */
using System;

internal sealed class ModeConverter8 : EnumConverterBase<ConversionMode3>
{
    public override string Encode(ConversionMode3 value)
    {
        switch (value)
        {
            case ConversionMode3.Standard:
                return ResourceStrings2.GetString(-923524335);
            case ConversionMode3.None:
                return ResourceStrings2.GetString(-923524676);
            case ConversionMode3.Compact:
                return ResourceStrings2.GetString(-923523868);
            case ConversionMode3.Extended:
                return ResourceStrings2.GetString(-923353367);
            case ConversionMode3.Full:
                return ResourceStrings2.GetString(-923353346);
            default:
                // Any other value, such as an undefined integer cast to the enum, throws.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out ConversionMode3 value)
    {
        // ToLower uses the current culture, and null text throws NullReferenceException. A match
        // needs the resource string to equal the lowercased input exactly.
        string lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923524335))
        {
            value = ConversionMode3.Standard;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923524676))
        {
            value = ConversionMode3.None;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923523868))
        {
            value = ConversionMode3.Compact;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923353367))
        {
            value = ConversionMode3.Extended;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923353346))
        {
            value = ConversionMode3.Full;
            return true;
        }

        // Text that matches none of the five throws ArgumentException, so callers get either true
        // or an exception.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
