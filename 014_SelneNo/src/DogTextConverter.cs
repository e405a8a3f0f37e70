/*
 * Converts DogKind values to and from decoded strings. Encode and TryParse use the same four
 * string ids, so each value and its text share one id.
 */
using System;

internal sealed class DogTextConverter : ValueConverter<DogKind>
{
    public override string Encode(DogKind value)
    {
        switch (value)
        {
            case DogKind.None:
                return StringDecoder.DecodeString(312694298);
            case DogKind.Start:
                return StringDecoder.DecodeString(312700219);
            case DogKind.End:
                return StringDecoder.DecodeString(312700106);
            case DogKind.Both:
                return StringDecoder.DecodeString(312700123);
            default:
                // Values outside the four named cases are rejected with an ArgumentException.
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out DogKind value)
    {
        // The input is lowercased with the current culture before comparison, and a null text
        // throws here.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312694298))
        {
            value = DogKind.None;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312700219))
        {
            value = DogKind.Start;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312700106))
        {
            value = DogKind.End;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312700123))
        {
            value = DogKind.Both;
            return true;
        }

        // Unmatched text throws rather than returning false, so callers never see a false result.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
