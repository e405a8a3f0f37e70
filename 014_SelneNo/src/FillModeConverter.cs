/*
 * Converts FillMode2 values to and from strings for the ValueConverter base. Encode maps EvenOdd,
 * NonZero and None to decoded strings. TryParse lowercases its input and tests it against the same
 * three strings in that order.
 */
using System;

internal sealed class FillModeConverter : ValueConverter<FillMode2>
{
    public override string Encode(FillMode2 value)
    {
        switch (value)
        {
            case FillMode2.EvenOdd:
                return StringDecoder.DecodeString(312694573);
            case FillMode2.NonZero:
                return StringDecoder.DecodeString(312695564);
            case FillMode2.None:
                return StringDecoder.DecodeString(312695552);
        }
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string value, out FillMode2 outValue)
    {
        // Lowercasing uses the current culture, and a null value throws NullReferenceException.
        string lowered = value.ToLower();
        if (lowered == StringDecoder.DecodeString(312694573))
        {
            outValue = FillMode2.EvenOdd;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695564))
        {
            outValue = FillMode2.NonZero;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695552))
        {
            outValue = FillMode2.None;
            return true;
        }
        // Unmatched text throws ArgumentException, using the same message id as the Encode
        // failure, so the method never returns false.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
