/*
 * Converts each ByteMode member to and from a text name for the ValueConverter base. Encode and
 * TryParse share the same eight decoded strings, so a name from Encode is matched again by
 * TryParse whenever lowering leaves it unchanged. Neither method reports failure through its
 * return value: both throw ArgumentException with the same decoded message.
 */
using System;

internal sealed class UcNameConverter : ValueConverter<ByteMode>
{
    /// <summary>
    /// Each of the eight named members has its own case. Any other value, such as an integer cast
    /// to ByteMode outside those members, falls through to the throw.
    /// </summary>
    public override string Encode(ByteMode value)
    {
        switch (value)
        {
            case ByteMode.None:
                {
                    return StringDecoder.DecodeString(312694283);
                }
            case ByteMode.Jpeg:
                {
                    return StringDecoder.DecodeString(312695256);
                }
            case ByteMode.NikonV1:
                {
                    return StringDecoder.DecodeString(312694818);
                }
            case ByteMode.NikonV2:
                {
                    return StringDecoder.DecodeString(312694840);
                }
            case ByteMode.Panasonic:
                {
                    return StringDecoder.DecodeString(312701327);
                }
            case ByteMode.Standard:
                {
                    return StringDecoder.DecodeString(312701342);
                }
            case ByteMode.OlympusV1:
                {
                    return StringDecoder.DecodeString(312694361);
                }
            case ByteMode.OlympusV2:
                {
                    return StringDecoder.DecodeString(312694383);
                }
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// Lowers the input with ToLower, which follows the current culture, then tests the names in
    /// the order Encode lists them and returns true on the first match. A null text throws
    /// NullReferenceException from ToLower, and an input matching no name throws ArgumentException
    /// instead of returning false.
    /// </summary>
    public override bool TryParse(string text, out ByteMode value)
    {
        string lowered = text.ToLower();
        if (lowered == StringDecoder.DecodeString(312694283))
        {
            value = ByteMode.None;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312695256))
        {
            value = ByteMode.Jpeg;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312694818))
        {
            value = ByteMode.NikonV1;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312694840))
        {
            value = ByteMode.NikonV2;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312701327))
        {
            value = ByteMode.Panasonic;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312701342))
        {
            value = ByteMode.Standard;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312694361))
        {
            value = ByteMode.OlympusV1;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312694383))
        {
            value = ByteMode.OlympusV2;
            return true;
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
