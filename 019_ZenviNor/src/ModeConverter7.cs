/*
 * Maps the three Mode7 values to and from resource strings. Encode and TryParse use the same three
 * lookups, so an encoded value parses back to itself.
 */
using System;

internal sealed class ModeConverter7 : EnumConverterBase<Mode7>
{
    public override string Encode(Mode7 value)
    {
        switch (value)
        {
            case Mode7.NoHack:
                return (ResourceStrings2.GetString(-923517749));
            case Mode7.HighTrunc:
                return (ResourceStrings2.GetString(-923517729));
            case Mode7.LowTrunc:
                return (ResourceStrings2.GetString(-923517790));
            default:
                // Any other value, such as an integer cast to Mode7 that names no member, throws.
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out Mode7 value)
    {
        // The input is lower-cased with current-culture rules and then compared for exact
        // equality, so mixed-case input matches only the lowercase form of each stored string.
        string lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923517749))
        {
            value = Mode7.NoHack;
            return (true);
        }
        if (lowered == ResourceStrings2.GetString(-923517729))
        {
            value = Mode7.HighTrunc;
            return (true);
        }
        if (lowered == ResourceStrings2.GetString(-923517790))
        {
            value = Mode7.LowTrunc;
            return (true);
        }
        // Unrecognized text throws instead of returning false, so this method never returns false.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
