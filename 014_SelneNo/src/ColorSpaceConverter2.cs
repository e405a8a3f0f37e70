/*
 * Converts ColorSpaceKind values to and from strings for the ValueConverter base. Encode maps each
 * of the three kinds to a decoded string. TryParse lowercases its input and compares it with those
 * same three strings, so both directions stay in step as long as every pair uses the same id.
 */
using System;

internal sealed class ColorSpaceConverter2 : ValueConverter<ColorSpaceKind>
{
    public override string Encode(ColorSpaceKind value)
    {
        switch (value)
        {
            case ColorSpaceKind.Rgb:
                return StringDecoder.DecodeString(312694283);
            case ColorSpaceKind.Cmyk:
                return StringDecoder.DecodeString(312694818);
            case ColorSpaceKind.Gray:
                return StringDecoder.DecodeString(312694840);
        }
        // Reached for any value outside the three named kinds, for example an integer cast to
        // ColorSpaceKind.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string value, out ColorSpaceKind outValue)
    {
        // ToLower uses the current culture, and a null value throws NullReferenceException here
        // before any comparison is made.
        string lowered = value.ToLower();
        if (lowered == StringDecoder.DecodeString(312694283))
        {
            outValue = ColorSpaceKind.Rgb;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312694818))
        {
            outValue = ColorSpaceKind.Cmyk;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312694840))
        {
            outValue = ColorSpaceKind.Gray;
            return true;
        }
        // Unknown text raises ArgumentException, so this method never returns false. Callers must
        // catch the exception rather than test the result.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
