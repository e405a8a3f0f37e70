/*
 * Converts FlagMode values to and from text. Encode maps each of the two members to a decoded
 * string, and TryParse lowercases its input and matches it against those same strings.
 */
using System;

/// <summary>
/// Provides conversion between <see cref="FlagMode"/> and <see cref="string"/>.
/// </summary>
internal sealed class FlagConverter : ValueConverter<FlagMode>
{
    public override string Encode(FlagMode value) => value switch
    {
        FlagMode.First => StringDecoder.DecodeString(312699744),
        FlagMode.Second => StringDecoder.DecodeString(312699758),
        _ => throw new ArgumentException(StringDecoder.DecodeString(312690325)),
    };

    public override bool TryParse(string value, out FlagMode category)
    {
        var text = value.ToLower();

        if (text == StringDecoder.DecodeString(312699758))
        {
            category = FlagMode.Second;
            return true;
        }

        if (text == StringDecoder.DecodeString(312699744))
        {
            category = FlagMode.First;
            return true;
        }

        // An unmatched string throws ArgumentException instead of returning false, so every path
        // that returns gives true; a null value already fails at ToLower.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
