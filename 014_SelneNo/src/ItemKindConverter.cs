using System;

internal sealed class ItemKindConverter : ValueConverter<ItemKind>
{
    public override string Encode(ItemKind value)
    {
        switch (value)
        {
            case ItemKind.Inch:
                return StringDecoder.DecodeString(312695575);
            case ItemKind.Millimeter:
                return StringDecoder.DecodeString(312695588);
            case ItemKind.Centimeter:
                return StringDecoder.DecodeString(312695602);
        }
        // Any ItemKind other than the three listed units throws instead of producing text.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Converts a string to its equivalent enumerated constant.
    /// </summary>
    /// <param name="result">When this method returns, contains an out parameter that will hold the resulting enumerated field.</param>
    public override bool TryParse(string text, out ItemKind result)
    {
        // ToLower is culture-sensitive, and a null text throws before any comparison.
        var value = text.ToLower();
        // The input is matched against the same strings Encode returns, so a round trip gives back
        // the original value.
        if (value == StringDecoder.DecodeString(312695575))
        {
            result = ItemKind.Inch;
            return true;
        }
        if (value == StringDecoder.DecodeString(312695588))
        {
            result = ItemKind.Millimeter;
            return true;
        }
        if (value == StringDecoder.DecodeString(312695602))
        {
            result = ItemKind.Centimeter;
            return true;
        }
        // This never returns false; text that matches no unit throws, so callers must catch rather
        // than test the result.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
