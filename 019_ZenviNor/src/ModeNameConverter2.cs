/*
 * Converts between the three DisplayMode members and their resource-string names. Encode and
 * TryParse use the same strings, and both throw ArgumentException on an unknown value.
 */
using System;

internal sealed class ModeNameConverter2 : EnumConverterBase<DisplayMode>
{
    public override string Encode(DisplayMode value)
    {
        switch (value)
        {
            case DisplayMode.Enabled:
                return ResourceStrings2.GetString(-923398787);
            case DisplayMode.Default:
                return ResourceStrings2.GetString(-923434261);
            case DisplayMode.Disabled:
                return ResourceStrings2.GetString(-923465388);
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    public override bool TryParse(string text, out DisplayMode value)
    {
        // Lowercasing uses the current culture and throws on null text. Input that matches no name
        // throws instead of returning false.
        string lower = text.ToLower();
        if (lower == ResourceStrings2.GetString(-923398787))
        {
            value = DisplayMode.Enabled;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923434261))
        {
            value = DisplayMode.Default;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923465388))
        {
            value = DisplayMode.Disabled;
            return true;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
