/*
 * Converts line styles to and from text stored in resource strings, using the same string in each
 * direction. Unlike KindTextConverter2, TryParse returns false with the default style for unknown
 * text instead of throwing. Encode still throws for an undeclared value.
 */
using System;

internal sealed class StyleTextConverter : EnumConverterBase<StyleKind2>
{
    public override string Encode(StyleKind2 value)
    {
        switch (value)
        {
            case StyleKind2.None:
                return ResourceStrings2.GetString(-923434261);
            case StyleKind2.Solid:
                return ResourceStrings2.GetString(-923520121);
            case StyleKind2.Dashed:
                return ResourceStrings2.GetString(-923520105);
            case StyleKind2.Dotted:
                return ResourceStrings2.GetString(-923520102);
            case StyleKind2.DashDot:
                return ResourceStrings2.GetString(-923520144);
            default:
                // Reached only for a value outside the five declared ones, such as a cast integer.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out StyleKind2 value)
    {
        // Input is lowercased with the current culture and compared with the resource text
        // unchanged, so text parses only if the resource string is lowercase. Null text throws
        // NullReferenceException.
        var lower = text.ToLower();
        // Checks run in declaration order, so the first match wins if two resource strings are
        // equal.
        if (lower == ResourceStrings2.GetString(-923434261))
        {
            value = StyleKind2.None;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923520121))
        {
            value = StyleKind2.Solid;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923520105))
        {
            value = StyleKind2.Dashed;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923520102))
        {
            value = StyleKind2.Dotted;
            return true;
        }

        if (lower == ResourceStrings2.GetString(-923520144))
        {
            value = StyleKind2.DashDot;
            return true;
        }

        // An unknown text returns false.
        value = default(StyleKind2);
        return false;
    }
}
