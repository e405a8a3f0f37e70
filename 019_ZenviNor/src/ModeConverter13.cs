/*
 * Maps five Mode6 values to and from names that ResourceStrings2 looks up by integer key. Encode
 * and TryParse use the same key for each member, so a name produced by Encode parses back to the
 * same value.
 */
using System;

internal sealed class ModeConverter13 : EnumConverterBase<Mode6>
{
    /// <summary>
    /// Any value outside the five listed members reaches the default branch and throws an
    /// ArgumentException.
    /// </summary>
    public override string Encode(Mode6 value)
    {
        switch (value)
        {
            case Mode6.CMemoryOrder:
                return ResourceStrings2.GetString(-923435927);
            case Mode6.FortranMemoryOrder:
                return ResourceStrings2.GetString(-923520896);
            case Mode6.Mode2:
                return ResourceStrings2.GetString(-923520878);
            case Mode6.Mode3:
                return ResourceStrings2.GetString(-923326288);
            case Mode6.Mode4:
                return ResourceStrings2.GetString(-923520922);
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string name, out Mode6 value)
    {
        // The name must be non-null because ToLower is called on it. Only the lowercased input is
        // compared, so a stored name containing uppercase letters could never match.
        string lowered = name.ToLower();
        if (lowered == ResourceStrings2.GetString(-923435927))
        {
            value = Mode6.CMemoryOrder;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923520896))
        {
            value = Mode6.FortranMemoryOrder;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923520878))
        {
            value = Mode6.Mode2;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923326288))
        {
            value = Mode6.Mode3;
            return true;
        }

        if (lowered == ResourceStrings2.GetString(-923520922))
        {
            value = Mode6.Mode4;
            return true;
        }

        // No match throws instead of returning false, so this method only ever returns true.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
