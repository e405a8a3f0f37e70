/*
 * Converts ConversionMode values to and from text. Encode maps each of the three modes to a
 * decoded string. TryParse lowercases its input and matches it against the same three decoded
 * strings, so both directions rely on the same three numbers passed to StringDecoder.DecodeString.
 */
using System;

internal sealed class EnumStringConverter : ValueConverter<ConversionMode>
{
    /// <summary>
    /// A mode outside the three cases, such as an integer cast to ConversionMode, falls past the
    /// switch and throws ArgumentException.
    /// </summary>
    public override string Encode(ConversionMode mode)
    {
        switch (mode)
        {
            case ConversionMode.Normal:
                return StringDecoder.DecodeString(312700347);

            case ConversionMode.Reverse:
                return StringDecoder.DecodeString(312700236);

            case ConversionMode.Alternate:
                return StringDecoder.DecodeString(312695084);
        }
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string text, out ConversionMode mode)
    {
        // ToLower uses the current culture, and a null text throws NullReferenceException here.
        // Text that matches none of the three strings throws ArgumentException, so this method
        // either returns true or throws.
        string lowered = text.ToLower();
        if (lowered == StringDecoder.DecodeString(312700347))
        {
            mode = ConversionMode.Normal;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312700236))
        {
            mode = ConversionMode.Reverse;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312695084))
        {
            mode = ConversionMode.Alternate;
            return true;
        }
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
