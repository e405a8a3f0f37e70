/*
 * Maps MeasureUnit.Point and MeasureUnit.Pixel to and from strings, with Encode and TryParse
 * sharing the same two decoded string ids so each value round-trips.
 */
using System;


internal sealed class TwoValueEnumConverter : ValueConverter<MeasureUnit>
{
    public override string Encode(MeasureUnit enumValue)
    {
        switch (enumValue)
        {
            case MeasureUnit.Point:
                {
                    return StringDecoder.DecodeString(312695121);
                }
            case MeasureUnit.Pixel:
                {
                    return StringDecoder.DecodeString(312697077);
                }
            default:
                // Other MeasureUnit values have no string form and throw.
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string enumString, out MeasureUnit enumValue)
    {
        string lowered = enumString.ToLower();
        if (lowered == StringDecoder.DecodeString(312695121))
        {
            enumValue = MeasureUnit.Point;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312697077))
        {
            enumValue = MeasureUnit.Pixel;
            return true;
        }
        // Unmatched input throws ArgumentException, so this TryParse never returns false; input is
        // lowercased before the comparisons.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
