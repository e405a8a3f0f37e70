/*
 * Converts the three ModeKind2 values to and from fixed strings. Encode and TryParse use the same
 * resource keys, so an encoded value parses back when that string is already lowercase.
 */
using System;

internal sealed class ModeConverter12 : EnumConverterBase<ModeKind2>
{
    public override string Encode(ModeKind2 value)
    {
        switch (value)
        {
            // Any other value, including an undefined cast, throws.
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
            case ModeKind2.VertexIndex:
                return ResourceStrings2.GetString(-923434261);
            case ModeKind2.NormalIndex:
                return ResourceStrings2.GetString(-923519160);
            case ModeKind2.UvIndex:
                return ResourceStrings2.GetString(-923519140);
        }
    }

    public override bool TryParse(string text, out ModeKind2 result)
    {
        // Lowercasing makes the match case-insensitive; null text throws here.
        string lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923434261))
        {
            result = ModeKind2.VertexIndex;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923519160))
        {
            result = ModeKind2.NormalIndex;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923519140))
        {
            result = ModeKind2.UvIndex;
            return true;
        }

        // Text that matches none of the strings throws instead of returning false.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
