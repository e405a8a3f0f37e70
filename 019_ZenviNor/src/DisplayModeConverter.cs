/*
 * Maps each of the five channel modes to a resource string and back. Encode and TryParse look up
 * the same resource keys, so an encoded mode parses back to itself when its stored text survives
 * lower-casing. Any other mode value passed to Encode throws ArgumentException.
 */
using System;

/// <summary>
/// Converts channel modes to and from their text form.
/// </summary>
internal sealed class DisplayModeConverter : EnumConverterBase<ChannelMode3>
{
    public override string Encode(ChannelMode3 value)
    {
        switch (value)
        {
            case ChannelMode3.Default:
                return ResourceStrings2.GetString(-923525110);
            case ChannelMode3.Gray:
                return ResourceStrings2.GetString(-923525095);
            case ChannelMode3.Rgb:
                return ResourceStrings2.GetString(-923304159);
            case ChannelMode3.Cmyk:
                return ResourceStrings2.GetString(-923524693);
            case ChannelMode3.Indexed:
                return ResourceStrings2.GetString(-923524653);
            // A value outside the five named members, such as a cast integer, reaches this branch.
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out ChannelMode3 value)
    {
        // Matching is case-insensitive only if the stored strings are lower case. An unknown text
        // returns false.
        string lowered = text.ToLower();
        // ToLower uses the current culture, and a null text throws before any comparison. The
        // checks run in Encode's order, and the first match wins.
        if (lowered == ResourceStrings2.GetString(-923525110))
        {
            value = ChannelMode3.Default;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923525095))
        {
            value = ChannelMode3.Gray;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923304159))
        {
            value = ChannelMode3.Rgb;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923524693))
        {
            value = ChannelMode3.Cmyk;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923524653))
        {
            value = ChannelMode3.Indexed;
            return true;
        }

        value = default(ChannelMode3);
        return false;
    }
}
