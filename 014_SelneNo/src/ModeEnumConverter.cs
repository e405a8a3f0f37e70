/*
 * Turns cak values into strings from StringDecoder and back. The lower-cased input is compared
 * with each string that Encode returns, and unmatched values or text throw an ArgumentException.
 */
using System;

internal sealed class ModeEnumConverter : ValueConverter<cak>
{
    public override string Encode(cak value)
    {
        switch (value)
        {
            case cak.LOWEST: return StringDecoder.DecodeString(312698146);
            case cak.LOW: return StringDecoder.DecodeString(312698059);
            case cak.MEDIUM: return StringDecoder.DecodeString(312698067);
            case cak.LOGARITHMIC: return StringDecoder.DecodeString(312698080);
            default: throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out cak value)
    {
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312698146))
        {
            value = cak.LOWEST;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698059))
        {
            value = cak.LOW;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698067))
        {
            value = cak.MEDIUM;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312698080))
        {
            value = cak.LOGARITHMIC;
            return true;
        }

        // Unknown text throws with a different message id than Encode's failure, and false is
        // never returned.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
