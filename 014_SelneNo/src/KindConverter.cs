/*
 * Converts the five RightPart members to and from text. Encode throws for any other value, and
 * TryParse lowercases its input and tests it against the same five decoded strings in the order
 * Encode lists them.
 */
using System;

/// <summary>
/// Provides conversion between <see cref="RightPart"/> and <see cref="string"/>.
/// </summary>
internal sealed class KindConverter : ValueConverter<RightPart>
{
    public override string Encode(RightPart value) => value switch {
        RightPart.Start => StringDecoder.DecodeString(312694368),
        RightPart.Middle => StringDecoder.DecodeString(312694427),
        RightPart.End => StringDecoder.DecodeString(312694391),
        RightPart.Single => StringDecoder.DecodeString(312694910),
        RightPart.Predefined => StringDecoder.DecodeString(312694798),
        _ => throw new ArgumentException(StringDecoder.DecodeString(312690325)),
    };

    /// <summary>
    /// Returns true on each match. An unmatched string throws ArgumentException with the same
    /// message as Encode's fallback, so false is never returned, and a null value fails earlier at
    /// ToLower.
    /// </summary>
    public override bool TryParse(string value, out RightPart segment)
    {
        // Because the input is lowercased first, a match is possible only against decoded strings
        // that are lowercase themselves.
        var text = value.ToLower();

        if (text == StringDecoder.DecodeString(312694368))
        {
            segment = RightPart.Start;
            return true;
        }

        if (text == StringDecoder.DecodeString(312694427))
        {
            segment = RightPart.Middle;
            return true;
        }

        if (text == StringDecoder.DecodeString(312694391))
        {
            segment = RightPart.End;
            return true;
        }

        if (text == StringDecoder.DecodeString(312694910))
        {
            segment = RightPart.Single;
            return true;
        }

        if (text == StringDecoder.DecodeString(312694798))
        {
            segment = RightPart.Predefined;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
