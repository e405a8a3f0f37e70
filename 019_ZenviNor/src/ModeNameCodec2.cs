/*
 * Maps the three ModeKind5 members to resource strings and back, with Encode and TryParse using
 * the same key for each member. TryParse lowercases its input before comparing, so a key matches
 * only if its stored string is lowercase.
 */
using System;

internal sealed class ModeNameCodec2 : EnumConverterBase<ModeKind5>
{
    public override string Encode(ModeKind5 value) {
        switch (value)
        {
            case ModeKind5.RGB: // RGB
                return ResourceStrings2.GetString(-923524492);
            case ModeKind5.RGBA: // RGBA
                return ResourceStrings2.GetString(-923517163);
            case ModeKind5.X32:
                return ResourceStrings2.GetString(-923524415);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }
    public override bool TryParse(string text, out ModeKind5 value)
    {
        string lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923524492))
        {
            value = ModeKind5.RGB;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923517163))
        {
            value = ModeKind5.RGBA;
            return true;
        }
        if (lowered == ResourceStrings2.GetString(-923524415))
        {
            value = ModeKind5.X32;
            return true;
        }
        // Unmatched input, empty text included, throws rather than returning false, and this
        // message key differs from the one Encode uses.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
