/*
 * Maps each of the three LookupKey2 values to a fixed string and parses such strings back into
 * values.
 */
using System;

sealed class LookupKeyConverter : ValueConverter<LookupKey2>
{
    public override string Encode(LookupKey2 source)
    {
        return source switch
        {
            LookupKey2.SingleLine => StringDecoder.DecodeString(312694368),
            LookupKey2.DoubleLine => StringDecoder.DecodeString(312695084),
            LookupKey2.TripleLine => StringDecoder.DecodeString(312694391),
            _ => throw new ArgumentException(StringDecoder.DecodeString(312690325))
        };
    }

    public override bool TryParse(string source, out LookupKey2 value)
    {
        // The input is lowercased and then compared with the same strings that Encode produces; a
        // null source throws at this call.
        var result = source.ToLower();
        if (result == StringDecoder.DecodeString(312694368))
        {
            value = LookupKey2.SingleLine;
            return true;
        }

        if (result == StringDecoder.DecodeString(312695084))
        {
            value = LookupKey2.DoubleLine;
            return true;
        }

        if (result == StringDecoder.DecodeString(312694391))
        {
            value = LookupKey2.TripleLine;
            return true;
        }

        // Unmatched input throws rather than returning false, so callers never see a false result.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
