/*
 * Converts the ten ItemKind members to and from text, with Encode and TryParse sharing one decoded
 * key per member. TryParse lowers the input and returns the first member whose key equals it;
 * anything unmatched throws ArgumentException in either direction.
 */
using System;

internal sealed class KindStringConverter : ValueConverter<ItemKind>
{
    public override string Encode(ItemKind value)
    {
        // Keys here must stay identical to those tested in TryParse for the same member, or round
        // trips fail.
        switch (value)
        {
            case ItemKind.Kind0:
                // Same key as TwoStateConverter2 uses for TwoState.First.
                return StringDecoder.DecodeString(312695121);
            case ItemKind.Kind1:
                return StringDecoder.DecodeString(312695084);
            case ItemKind.Kind2:
                return StringDecoder.DecodeString(312697833);
            case ItemKind.Kind3:
                return StringDecoder.DecodeString(312697840);
            case ItemKind.Kind4:
                return StringDecoder.DecodeString(312697750);
            case ItemKind.Kind5:
                return StringDecoder.DecodeString(312697784);
            case ItemKind.Kind6:
                return StringDecoder.DecodeString(312697689);
            case ItemKind.Kind7:
                return StringDecoder.DecodeString(312697724);
            case ItemKind.Kind8:
                return StringDecoder.DecodeString(312697630);
            case ItemKind.Kind9:
                return StringDecoder.DecodeString(312697647);
            // A value naming no member, such as an arbitrary integer cast, throws.
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <summary>
    /// Checks Kind0 through Kind9 in order, so if two keys were ever equal the earlier member would
    /// win.
    /// </summary>
    public override bool TryParse(string text, out ItemKind value)
    {
        // Lowering uses the current culture and throws on null; the equality checks below are
        // ordinal.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312695121))
        {
            value = ItemKind.Kind0;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695084))
        {
            value = ItemKind.Kind1;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697833))
        {
            value = ItemKind.Kind2;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697840))
        {
            value = ItemKind.Kind3;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697750))
        {
            value = ItemKind.Kind4;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697784))
        {
            value = ItemKind.Kind5;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697689))
        {
            value = ItemKind.Kind6;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697724))
        {
            value = ItemKind.Kind7;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697630))
        {
            value = ItemKind.Kind8;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312697647))
        {
            value = ItemKind.Kind9;
            return true;
        }

        // Unmatched text throws instead of returning false, so this method never yields false.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
