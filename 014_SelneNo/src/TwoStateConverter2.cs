/*
 * Converts TwoState to and from text with one decoded key per member, matching lowered input
 * ordinally.
 */
using System;

internal sealed class TwoStateConverter2 : ValueConverter<TwoState>
{
    public override string Encode(TwoState value)
    {
        // Any value other than First or Second throws below.
        if (value == TwoState.First)
            return StringDecoder.DecodeString(312695121);

        if (value == TwoState.Second)
            return StringDecoder.DecodeString(312699255);

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string text, out TwoState value)
    {
        // ToLower uses the current culture and throws on null text.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312695121))
        {
            value = TwoState.First;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312699255))
        {
            value = TwoState.Second;
            return true;
        }

        // No match throws ArgumentException, so this method never returns false.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
