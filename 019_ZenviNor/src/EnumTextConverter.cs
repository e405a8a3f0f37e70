/*
 * Converts each of four dvq members to a text fetched from ResourceStrings2 and back again. Encode
 * and TryParse use the same four lookup keys, so a text round-trips only if the fetched text is
 * lowercase.
 */
using System;

internal sealed class EnumTextConverter : EnumConverterBase<dvq>
{
    public override string Encode(dvq value)
    {
        switch (value)
        {
            case dvq.xp:
                return ResourceStrings2.GetString(-923524470);
            case dvq.x1:
                return ResourceStrings2.GetString(-923353367);
            case dvq.x8:
                return ResourceStrings2.GetString(-923326288);
            case dvq.x2:
                return ResourceStrings2.GetString(-923353346);
            default:
                // Any other value, including a number cast to dvq that matches no listed member,
                // throws instead of producing a text.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string input, out dvq value)
    {
        // Only the input is lowercased, using the current culture. A null input throws here.
        string text = input.ToLower();
        if (text == ResourceStrings2.GetString(-923524470))
        {
            value = dvq.xp;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923353367))
        {
            value = dvq.x1;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923326288))
        {
            value = dvq.x8;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923353346))
        {
            value = dvq.x2;
            return true;
        }

        // An unmatched text throws instead of returning false, so this method only ever returns
        // true.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
