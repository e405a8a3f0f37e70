/*
 * Converts four ValueKind4 members to and from text, pairing each member with one resource string
 * that Encode returns and TryParse matches. Encode throws ArgumentException for any other enum
 * value.
 */
using System;

internal sealed class ValueKindConverter2 : EnumConverterBase<ValueKind4>
{
    public override string Encode(ValueKind4 a)
    {
        switch (a)
        {
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923334613));
            case ValueKind4.bzy:
                return ResourceStrings2.GetString(-923437499);
            case ValueKind4.bzu:
                return ResourceStrings2.GetString(-923520402);
            case ValueKind4.cae:
                return ResourceStrings2.GetString(-923520385);
            case ValueKind4.caf:
                return ResourceStrings2.GetString(-923520448);
        }
    }

    public override bool TryParse(string a, out ValueKind4 b)
    {
        // The input is lower-cased with the current culture before comparison, so only case
        // differences that lower-casing removes are ignored; a null a throws
        // NullReferenceException here.
        string text = a.ToLower();
        if (text == ResourceStrings2.GetString(-923437499))
        {
            b = ValueKind4.bzy;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923520402))
        {
            b = ValueKind4.bzu;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923520385))
        {
            b = ValueKind4.cae;
            return true;
        }

        if (text == ResourceStrings2.GetString(-923520448))
        {
            b = ValueKind4.caf;
            return true;
        }

        // A string that matches none of the four throws ArgumentException instead of returning
        // false, so a call either returns true or throws.
        throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
}
