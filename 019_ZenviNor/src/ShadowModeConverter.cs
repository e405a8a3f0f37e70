/*
 * Converts ShadowMode values to and from keyword strings. Encode and TryParse use the same five
 * resource keys, and both throw ArgumentException on a value they do not know.
 */
using System;

internal sealed class ShadowModeConverter : EnumConverterBase<ShadowMode>
{
    public override string Encode(ShadowMode value)
    {
        switch (value)
        {
            case ShadowMode.Normal:
                // Normal and Auto use the same resource strings as the Normal and Auto keywords in
                // the line-break table.
                return ResourceStrings2.GetString(-923524676);
            case ShadowMode.Auto:
                return ResourceStrings2.GetString(-923434261);
            case ShadowMode.Cast:
                return ResourceStrings2.GetString(-923517878);
            case ShadowMode.Receive:
                return ResourceStrings2.GetString(-923517859);
            case ShadowMode.CastAndReceive:
                return ResourceStrings2.GetString(-923517906);
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string text, out ShadowMode result)
    {
        // Lower-cases with the invariant culture first, so matching ignores case. A null text
        // throws, and an unmatched text throws instead of returning false.
        string key = text.ToLowerInvariant();
        if (key == ResourceStrings2.GetString(-923524676))
        {
            result = ShadowMode.Normal;
            return true;
        }
        if (key == ResourceStrings2.GetString(-923434261))
        {
            result = ShadowMode.Auto;
            return true;
        }
        if (key == ResourceStrings2.GetString(-923517878))
        {
            result = ShadowMode.Cast;
            return true;
        }
        if (key == ResourceStrings2.GetString(-923517859))
        {
            result = ShadowMode.Receive;
            return true;
        }
        if (key == ResourceStrings2.GetString(-923517906))
        {
            result = ShadowMode.CastAndReceive;
            return true;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
