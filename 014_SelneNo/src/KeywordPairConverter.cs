/*
 * Maps the two lex values Normal and Auto to keyword strings and back. Any other lex value makes
 * Encode throw ArgumentException.
 */
using System;

internal sealed class KeywordPairConverter : ValueConverter<lex>
{
    public override string Encode(lex value)
    {
        switch (value)
        {
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
            case lex.Normal:
                return StringDecoder.DecodeString(312694815);
            case lex.Auto:
                return StringDecoder.DecodeString(312694801);
        }
    }

    public override bool TryParse(string text, out lex value)
    {
        // ToLower uses the current culture, and it makes the comparisons below ignore case.
        string lowered = text.ToLower();
        if (lowered == StringDecoder.DecodeString(312694815))
        {
            value = lex.Normal;
            return true;
        }
        if (lowered == StringDecoder.DecodeString(312694801))
        {
            value = lex.Auto;
            return true;
        }
        // Unmatched text throws the same ArgumentException as Encode, so this method never returns
        // false.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
