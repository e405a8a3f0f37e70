/*
 * Maps the four MarkerKind values to and from fixed strings, each value using one decoded string
 * id in both Encode and TryParse.
 */
using System;

internal sealed class GseConverter : ValueConverter<MarkerKind>
{
    public override string Encode(MarkerKind value)
    {
        switch (value)
        {
            case MarkerKind.None:
                return StringDecoder.DecodeString(312695084);
            case MarkerKind.Start:
                return StringDecoder.DecodeString(312694978);
            case MarkerKind.Middle:
                return StringDecoder.DecodeString(312699687);
            case MarkerKind.End:
                return StringDecoder.DecodeString(312699700);
            // Any value outside the four named ones, such as a cast integer, throws
            // ArgumentException.
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <summary>
    /// Compares the lowercased text with each string in turn. There is no false result: unmatched
    /// text throws ArgumentException with the same message id as Encode's failure.
    /// </summary>
    public override bool TryParse(string text, out MarkerKind value)
    {
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312695084))
        {
            value = MarkerKind.None;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312694978))
        {
            value = MarkerKind.Start;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312699687))
        {
            value = MarkerKind.Middle;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312699700))
        {
            value = MarkerKind.End;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
