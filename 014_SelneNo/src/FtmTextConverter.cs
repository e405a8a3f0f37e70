/*
 * Converts FtmKind values to and from decoded strings, pairing each of the four values with one
 * string id. None uses the same id as DogKind.None.
 */
using System;

internal sealed class FtmTextConverter : ValueConverter<FtmKind>
{
    public override string Encode(FtmKind value)
    {
        switch (value)
        {
            case FtmKind.None:
                return StringDecoder.DecodeString(312694298);
            case FtmKind.Normal:
                return StringDecoder.DecodeString(312694801);
            case FtmKind.Hidden:
                return StringDecoder.DecodeString(312695036);
            case FtmKind.Auto:
                return StringDecoder.DecodeString(312694815);
            default:
                // Values outside the four named cases are rejected with an ArgumentException.
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out FtmKind value)
    {
        // The input is lowercased with the current culture before comparison, and a null text
        // throws here.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312694298))
        {
            value = FtmKind.None;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312694801))
        {
            value = FtmKind.Normal;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695036))
        {
            value = FtmKind.Hidden;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312694815))
        {
            value = FtmKind.Auto;
            return true;
        }

        // No match throws instead of returning false, so a true result is the only normal outcome.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
