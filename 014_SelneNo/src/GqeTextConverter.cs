/*
 * Converts GqeKind values to and from decoded strings, pairing each of the four values with one
 * string id. Normal shares its id with FtmKind.Normal.
 */
using System;

internal sealed class GqeTextConverter : ValueConverter<GqeKind>
{
    public override string Encode(GqeKind value)
    {
        switch (value)
        {
            case GqeKind.Start:
                return StringDecoder.DecodeString(312696391);
            case GqeKind.Normal:
                return StringDecoder.DecodeString(312694801);
            case GqeKind.Center:
                return StringDecoder.DecodeString(312696410);
            case GqeKind.End:
                return StringDecoder.DecodeString(312696401);
            default:
                // Values outside the four named cases are rejected with an ArgumentException.
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out GqeKind value)
    {
        // The input is lowercased with the current culture before comparison, and a null text
        // throws here.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312696391))
        {
            value = GqeKind.Start;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312694801))
        {
            value = GqeKind.Normal;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696410))
        {
            value = GqeKind.Center;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312696401))
        {
            value = GqeKind.End;
            return true;
        }

        // Unrecognized text throws rather than returning false, so callers must catch
        // ArgumentException instead of testing the result.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
