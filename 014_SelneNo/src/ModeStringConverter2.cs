/*
 * Maps ConversionMode2 values to and from their string forms, throwing ArgumentException for
 * anything it does not recognise.
 */
using System;

internal sealed class ModeStringConverter2 : ValueConverter<ConversionMode2>
{
    public override string Encode(ConversionMode2 value)
    {
        if (value == ConversionMode2.Default)
        {
            return StringDecoder.DecodeString(312700465);
        }
        if (value == ConversionMode2.Alternate)
        {
            return StringDecoder.DecodeString(312700465);
        }
        // Any value other than Default and Alternate ends here.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string strValue, out ConversionMode2 enumValue)
    {
        // The input is lower-cased before comparison, so its case does not matter; a null input
        // throws here.
        string val = strValue.ToLower();

        if (val == StringDecoder.DecodeString(312701407))
        {
            enumValue = ConversionMode2.Alternate;
            return true;
        }
        if (val == StringDecoder.DecodeString(312700465))
        {
            enumValue = ConversionMode2.Default;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
