/*
 * Converts the five DisplayKind values to text names and back. Encode returns one resource string
 * per value. TryParse compares a lowercased copy of the input with those same strings.
 */
using System;

internal sealed class EnumNameConverter3 : EnumConverterBase<DisplayKind>
{
    public override string Encode(DisplayKind kind)
    {
        switch (kind)
        {
            case DisplayKind.Vertical:
                return ResourceStrings2.GetString(-923320725);
            case DisplayKind.Horizontal:
                return ResourceStrings2.GetString(-923519864);
            case DisplayKind.Parallel:
                return ResourceStrings2.GetString(-923520105);
            case DisplayKind.Perpendicular:
                return ResourceStrings2.GetString(-923519899);
            case DisplayKind.Tangent:
                return ResourceStrings2.GetString(-923523999);
            default:
                // Any value outside the five named cases throws instead of returning a name.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out DisplayKind kind)
    {
        // ToLower uses the current culture, and a null text throws before any comparison is made.
        string lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923320725))
        {
            kind = DisplayKind.Vertical;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923519864))
        {
            kind = DisplayKind.Horizontal;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923520105))
        {
            kind = DisplayKind.Parallel;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923519899))
        {
            kind = DisplayKind.Perpendicular;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923523999))
        {
            kind = DisplayKind.Tangent;
            return true;
        }

        // Unmatched text throws ArgumentException, so this method never returns false.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
