/*
 * Converts the two ToggleKind values to and from fixed strings; Encode throws ArgumentException
 * for any other value.
 */
using System;

internal sealed class CkvConverter : ValueConverter<ToggleKind>
{
    public override string Encode(ToggleKind value)
    {
        if (value == ToggleKind.Off)
        {
            return StringDecoder.DecodeString(312699408);
        }

        if (value == ToggleKind.On)
        {
            return StringDecoder.DecodeString(312695488);
        }

        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }

    /// <summary>
    /// The input is lowercased and compared with the same strings Encode returns. This never
    /// returns false: unmatched text throws ArgumentException, and null text throws
    /// NullReferenceException from ToLower.
    /// </summary>
    public override bool TryParse(string text, out ToggleKind value)
    {
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312699408))
        {
            value = ToggleKind.Off;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312695488))
        {
            value = ToggleKind.On;
            return true;
        }

        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
