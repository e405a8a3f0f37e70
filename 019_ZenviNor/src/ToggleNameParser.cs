/*
 * Converts Mode2 On and Off to and from resource strings. Encode throws ArgumentException for any
 * other value. TryParse lowercases its input with the current culture and throws
 * ArgumentException, rather than returning false, when neither string matches.
 */
using System;

internal sealed class ToggleNameParser : EnumConverterBase<Mode2>
{
    public override string Encode(Mode2 mode)
    {
        if (mode != Mode2.Off)
        {
            if (mode == Mode2.On)
            {
                return ResourceStrings2.GetString(-923298877);
            }

            throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }

        return ResourceStrings2.GetString(-923520105);
    }

    public override bool TryParse(string value, out Mode2 mode)
    {
        string text = value.ToLower();
        string text2 = text;
        if (text2 == ResourceStrings2.GetString(-923298877))
        {
            mode = Mode2.On;
            return true;
        }

        if (text2 == ResourceStrings2.GetString(-923520105))
        {
            mode = Mode2.Off;
            return true;
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
