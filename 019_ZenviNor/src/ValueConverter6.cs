/*
 * Converts between the four ValueKind3 members and resource strings. Encode and TryParse use the
 * same string id for each member, and any other input throws the same ArgumentException in both
 * directions.
 */
using System;

internal sealed class ValueConverter6 : EnumConverterBase<ValueKind3>
{
    public override string Encode(ValueKind3 callout)
    {
        switch (callout)
        {
            case ValueKind3.Version6: return ResourceStrings2.GetString(-923518760);
            case ValueKind3.Version7: return ResourceStrings2.GetString(-923518802);
            case ValueKind3.Version7_5: return ResourceStrings2.GetString(-923523843);
            case ValueKind3.Version8: return ResourceStrings2.GetString(-923518788);
            default: throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string value, out ValueKind3 callout)
    {
        // The input is lower-cased with the current culture before comparison, and a null value
        // throws here.
        string lower = value.ToLower();
        if (lower == ResourceStrings2.GetString(-923518760))
        {
            callout = ValueKind3.Version6;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923518802))
        {
            callout = ValueKind3.Version7;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923523843))
        {
            callout = ValueKind3.Version7_5;
            return true;
        }
        if (lower == ResourceStrings2.GetString(-923518788))
        {
            callout = ValueKind3.Version8;
            return true;
        }
        // TryParse never returns false, because an unmatched value throws instead, so callers must
        // catch the exception rather than test the result.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
