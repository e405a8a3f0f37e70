/*
 * Turns deo values into strings from StringDecoder and back. TryParse compares the lower-cased
 * input with the same decoded strings that Encode returns, one value after another. Any value or
 * text without a match throws an ArgumentException.
 */
using System;

internal sealed class FormatEnumConverter : ValueConverter<deo>
{
    public override string Encode(deo value)
    {
        switch (value)
        {
            case deo.SIMPLEX: return StringDecoder.DecodeString(312700742);
            case deo.SIMPLEX1: return StringDecoder.DecodeString(312700762);
            case deo.SIMPLEX2: return StringDecoder.DecodeString(312700780);
            case deo.SIMPLEX3: return StringDecoder.DecodeString(312700793);
            case deo.DUPLEX: return StringDecoder.DecodeString(312700677);
            case deo.DUPLEX1: return StringDecoder.DecodeString(312700692);
            default: throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out deo value)
    {
        // ToLower uses the current culture and throws on null text; a string from Encode parses
        // back only if it is already lower case.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312700742))
        {
            value = deo.SIMPLEX;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312700762))
        {
            value = deo.SIMPLEX1;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312700780))
        {
            value = deo.SIMPLEX2;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312700793))
        {
            value = deo.SIMPLEX3;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312700677))
        {
            value = deo.DUPLEX;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312700692))
        {
            value = deo.DUPLEX1;
            return true;
        }

        // Unmatched text throws instead of returning false, so a call that returns always returns
        // true.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
